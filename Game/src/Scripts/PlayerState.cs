using UnityEngine;

[System.Serializable]
public class PlayerState
{
	/* Character's ID number as listed in NewPlayerState*/
	public int characterID;

	/* Player's current HP.*/
	public float hp;
	
	/* Global max HP.*/
	public float maxHP;
	
	/* Inventory of the player. Holds the number of a given item in each index associated by
	 * the number of the item itself. I.e. 3 hand grenades would be represented as '3' in index 4. */
	public int[] inv;
	
	/* Selected item number to be used on a Sub-Attack button press. */
	public int selectedItem;
	
	/* Bool that checks if a player is in combat or not. True if in combat. False otherwise. */
	public bool inCombat;

	/// <summary>
	/// Players start at 75 of 75 HP. The inventory has 10 slots, but UpdateInventory never accepts
	/// index 0, so item codes run from 1 to 9.
	/// </summary>
	public PlayerState(){
		hp = 75f;
		maxHP = 75f;
		inv = new int[10];
		selectedItem = 1;
	}
	/* Sets the character's ID on the player state.  */
	public virtual void SetCharacterID ( int x  ){
		characterID = x;
	}
	
	public virtual float GetHP (){
		return hp;
	}
	public virtual float GetMaxHP (){
		return maxHP;
	}
	
	public virtual void ResetHP (){
		hp = maxHP;
	}
	
	/* To add item to inventory, add positive number after the item code. I.e. 5 hand grenades:
	 * UpdateInventory(4,5)
	 * to subtract item, add negative number as increment.
	 */
	public virtual void UpdateInventory ( int i , int inc   ){
		// An increment of 0 does nothing, and negative increments clamp at 0. For example, a count
		// of 2 with inc -5 gives 0.
		if (i > 0 && i < inv.Length){
			if (inc > 0)
				inv[i] += inc;
			else if (inc < 0 && inv[i] > 0)
				inv[i] = Mathf.Max(inv[i] + inc, 0);
		} else {
			System.Console.WriteLine("Error: invalid item code. Item not added to inventory.");
		}
	}
	
	public virtual void SelectItem ( int i   ){
		selectedItem = i;
	}
	public virtual int GetSelectedItem (){
		return selectedItem;
	}
	
	public virtual void InvUse ( int i   ){
		// i must be in the range 0–9, because inv is indexed before any range check.
		if (inv[i] < 1){
			System.Console.WriteLine("You don't have any of this item.");
		} else {
			/* Below: Remove item from the player's inventory */
			if (0 < i && i < 6)
				UpdateInventory(i,-1);
			
			switch (i){
				/* 	To add items:
					case CODE:
						statement
						break;
				   NOTE: No negative items (yet, anyway)
				   NOTE(3): Throwables are from codes 1 to 5. CHANGE THIS if changing their numbering */
				case 1:
					System.Console.WriteLine("Jacks!");
					break;
				case 2:
				case 3:
					System.Console.WriteLine("Smoke bomb!");
					break;
				case 4:
				case 5:
					System.Console.WriteLine("Molasses!");
					break;
				case 6:
					System.Console.WriteLine("Flint!");
					break;
				case 7:
					System.Console.WriteLine("Candle!");
					break;
				/* Item effects above */
				default:
					System.Console.WriteLine("Error: invalid item code. Item not used.");
					break;
			}
		}
	}
	/* Update the player's HP by x amount. If x is negative, deals damage.
	 * The player's hp will not exceed maxHP (i.e. player's hp cannot exceed a certain hp amount.) */
	public virtual float UpdateHP ( float x   ){
		// There is only an upper clamp, so damage can leave hp below zero.
		hp += x;
		if (hp > maxHP){
			hp = maxHP;
		}
		return hp;
	}
}
