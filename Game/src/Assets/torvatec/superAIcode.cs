/*
 * Main sets AIhealth to 100 and gives myBrains a new 17-element int array, whose entries C#
 * already fills with zero.
 */
using UnityEngine;

public class superAIcode : MonoBehaviour {
	public int AIhealth;
	public int[] myBrains;
	
	public virtual void Main () {
		AIhealth = 100;
		myBrains = new int [17];
		myBrains[0] = 0;
		myBrains[1] = 0;
		myBrains[2] = 0;
		myBrains[3] = 0;
		myBrains[4] = 0;
		myBrains[6] = 0;
		myBrains[7] = 0;
		myBrains[8] = 0;
		myBrains[9] = 0;
		myBrains[10] = 0;
		myBrains[11] = 0;
		myBrains[12] = 0;
		myBrains[13] = 0;
		myBrains[14] = 0;
		myBrains[15] = 0;

		}
}
