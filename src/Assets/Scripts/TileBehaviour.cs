using UnityEngine;
using System.Collections.Generic;
using IxlaVel.Gaming.Engine;

/// <summary>
/// One hexagon cell as the player sees it. Sits on the "Cylinder" child of a hexagon;
/// transform.parent is the hexagon root. Shows the value, colours it from the mode's
/// colour table and reports a tap to the board.
/// </summary>
public class TileBehaviour : MonoBehaviour {

	public TextMesh TextM;
	// filled cell, the empty cell under it and the filled cell's shadow border
	public SpriteRenderer cell;
	public SpriteRenderer emptyCell;
	public SpriteRenderer shadowCellBorder;
	// a blocking cell takes its look again when tapped
	public bool IsBlocking = false;

	[HideInInspector]
	public Model.Tile Tile;
	[HideInInspector]
	public int CurrentValue;
	[HideInInspector]
	public ColorInfo CellCInfo = new ColorInfo();

	/// <summary>
	/// Shows a value: 0 empties the cell (its Status becomes Free), a number fills it with
	/// the number and its colours. The Status of a filled cell is the caller's (owner in multiplayer).
	/// Returns true when the value earned a bonus (coins of the mode's bonus table).
	/// </summary>
	public bool SetText(int value, bool animate = false)
	{
		bool isBonus = false;

		if(value <= 0)
		{
			value = 0;
			Tile.Status = Model.TileStatus.Free;
			TextM.text = string.Empty;
		}
		else
		{
			// a merge result: the cell's value made four times bigger
			if(CurrentValue > 0 && value == CurrentValue * 4)
			{
				isBonus = AwardBonus(value);
			}
			TextM.text = value.ToString();
		}

		CurrentValue = value;
		SetMaterial();

		if(animate && value > 0)
		{
			GameObject hex = transform.parent.gameObject;
			iTween.Stop(hex);
			hex.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
			iTween.ScaleTo(hex, iTween.Hash("x", 1f, "y", 1f, "time", 0.25f, "islocal", true,
			                                "easeType", iTween.EaseType.easeOutBack));
		}

		return isBonus;
	}

	private bool AwardBonus(int value)
	{
		if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer
		   || Singleton<GUtility>.Me.PProgress.IsTutorial || Singleton<GUtility>.Me.IsTutorailFromOption)
		{
			return false;
		}

		foreach(BonusSetting bs in Singleton<GUtility>.Me.CurEMode.Bonuses)
		{
			if(bs.BonusAt == value)
			{
				Singleton<GUtility>.Me.CurPMode.CoinAwarded += bs.BonusValue;
				MyDebug.Log(string.Format("TileBehaviour::Bonus => {0} coins for {1}", bs.BonusValue, value));
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The colours of a value: its entry in the mode's colour table, else the entry of the
	/// biggest value below it.
	/// </summary>
	public ColorInfo GetCellColor(int value)
	{
		ColorInfo found = null;
		foreach(ColorInfo ci in Singleton<GUtility>.Me.CurEMode.CellColors)
		{
			if(ci.CellValue == value)
			{
				return ci;
			}
			if(ci.CellValue <= value && (found == null || ci.CellValue > found.CellValue))
			{
				found = ci;
			}
		}
		return found ?? new ColorInfo();
	}

	/// <summary>
	/// Gives the cell the look of its value: an empty cell hides the filled cell and its border;
	/// in multiplayer with different colours an owned cell takes its player's colours.
	/// </summary>
	public void SetMaterial()
	{
		CellCInfo = GetCellColor(CurrentValue);

		if(CurrentValue <= 0)
		{
			Color c = cell.color;
			c.a = 0f;
			cell.color = c;
			c = shadowCellBorder.color;
			c.a = 0f;
			shadowCellBorder.color = c;
			return;
		}

		Color bg = CellCInfo.BG;
		Color shadow = CellCInfo.CellShadow;
		if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer && Singleton<GUtility>.Me.CurEMode.IsDifferantColor)
		{
			if(Tile.Status == Model.TileStatus.Player1)
			{
				bg = Singleton<GUtility>.Me.PColors[1];
				shadow = Singleton<GUtility>.Me.PShadowColors[1];
			}
			else if(Tile.Status == Model.TileStatus.Player2)
			{
				bg = Singleton<GUtility>.Me.PColors[2];
				shadow = Singleton<GUtility>.Me.PShadowColors[2];
			}
		}

		cell.color = bg;
		shadowCellBorder.color = shadow;
		TextM.color = CellCInfo.Text;
		TextM.characterSize = CellCInfo.CharacterSize;
		TextM.transform.localPosition = CellCInfo.Pos;
	}

	// start and destination of a blocked move pulse until the block effect ends
	public void StartBlockinAnimation()
	{
		GameObject hex = transform.parent.gameObject;
		iTween.Stop(hex);
		iTween.ScaleTo(hex, iTween.Hash("x", 0.85f, "y", 0.85f, "time", 0.15f, "islocal", true,
		                                "looptype", iTween.LoopType.pingPong, "easeType", iTween.EaseType.linear));
	}

	public void StopBlockinAnimation()
	{
		GameObject hex = transform.parent.gameObject;
		iTween.Stop(hex);
		hex.transform.localScale = new Vector3(1f, 1f, 1f);
		SetMaterial();
	}

	// a tap on the cell: the board takes it while the game is played, in multiplayer on the player's turn
	private void OnMouseUpAsButton()
	{
		if(GameEngine.CurrentLayer != "Game Play")
		{
			return;
		}
		if(Singleton<GUtility>.Me.CurEMode.IsMultiplyer && !Singleton<BoardBehaviour>.Me.IsTurn)
		{
			return;
		}
		Messenger<TileBehaviour, bool>.Broadcast("Tile selected", this, true);
	}
}
