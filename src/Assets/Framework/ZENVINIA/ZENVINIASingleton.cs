using UnityEngine;

namespace ZENVINIA
{
	/// <summary>
	/// Singleton of a ZENVINIA component: finds the object in the scene, or creates one.
	/// </summary>
	public class ZENVINIASingleton<T> : MonoBehaviour where T : MonoBehaviour
	{
		private static T instance;

		public static T Instance
		{
			get
			{
				if (instance == null)
				{
					instance = (T)FindObjectOfType(typeof(T));

					if (instance == null)
					{
						GameObject go = new GameObject(typeof(T).Name);
						instance = go.AddComponent<T>();
					}
				}

				return instance;
			}
		}
	}
}
