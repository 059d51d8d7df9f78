using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Headless;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class PlayerTests
{
    public PlayerTests()
    {
        Player.Reset();
    }

    class Waiter : MonoBehaviour
    {
        public List<string> Log = new List<string>();

        IEnumerator Start()
        {
            yield return new WaitForSeconds(1);
            Log.Add("waited");
            yield return StartCoroutine(Inner());
            Log.Add("after inner");
        }

        IEnumerator Inner()
        {
            yield return new WaitForSeconds(1);
            Log.Add("inner");
        }
    }

    [Fact]
    public void CoroutinesWaitForSecondsAndNestedCoroutines()
    {
        var waiter = new GameObject("w").AddComponent<Waiter>();
        Player.Run(0.9f);
        Assert.Empty(waiter.Log);
        Player.Run(0.2f);
        Assert.Equal(new[] { "waited" }, waiter.Log);
        Player.Run(1.1f);
        Assert.Equal(new[] { "waited", "inner", "after inner" }, waiter.Log);
    }

    class Counter : MonoBehaviour
    {
        public int Once, Repeated;
        void Single() { Once++; }
        void Tick() { Repeated++; }
    }

    [Fact]
    public void InvokeAndInvokeRepeatingAreCancelledByName()
    {
        var counter = new GameObject("c").AddComponent<Counter>();
        counter.Invoke("Single", 0.5f);
        counter.InvokeRepeating("Tick", 0, 1);
        Player.Run(2.5f);
        Assert.Equal(1, counter.Once);
        Assert.Equal(3, counter.Repeated);
        counter.CancelInvoke("Tick");
        Player.Run(2);
        Assert.Equal(3, counter.Repeated);
    }

    class Wakes : MonoBehaviour
    {
        public int Awakened;
        void Awake() { Awakened++; }
    }

    [Fact]
    public void AwakeRunsOnFirstActivation()
    {
        var go = new GameObject("sleeper");
        go.SetActive(false);
        var wakes = go.AddComponent<Wakes>();
        Assert.Equal(0, wakes.Awakened);
        go.SetActive(true);
        go.SetActive(false);
        go.SetActive(true);
        Assert.Equal(1, wakes.Awakened);
    }

    class Holder : MonoBehaviour
    {
        public TextMesh Label;
        public GameObject Outside;
    }

    [Fact]
    public void InstantiateRemapsReferencesInsideTheClone()
    {
        var outside = new GameObject("outside");
        var root = new GameObject("tile");
        var child = new GameObject("Cylinder");
        child.transform.parent = root.transform;
        var holder = root.AddComponent<Holder>();
        holder.Label = child.AddComponent<TextMesh>();
        holder.Outside = outside;

        var clone = (GameObject)Object.Instantiate(root, Vector3.zero, Quaternion.identity);
        var cloned = clone.GetComponent<Holder>();
        Assert.Same(clone.transform.Find("Cylinder").GetComponent<TextMesh>(), cloned.Label);
        Assert.NotSame(holder.Label, cloned.Label);
        Assert.Same(outside, cloned.Outside);
    }

    [Fact]
    public void ADestroyedObjectEqualsNull()
    {
        var go = new GameObject("gone");
        var wakes = go.AddComponent<Wakes>();
        Object.Destroy(go);
        Player.Step(0.1f);
        Assert.True(go == null);
        Assert.True(wakes == null);
        Assert.False(go);
    }
}
