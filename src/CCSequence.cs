/*
 * Builds a sequence that CCActions runs one sub-action at a time, starting each one when the one
 * before it completes.
 */
using UnityEngine;
using System.Collections.Generic;

public class CCSequence : CCActions
{
	public List<object> subActions;
	public int curentActionIndex;
	
	public static CCSequence actions(params object[] pas)
	{
		// Needs at least one argument; only a single trailing null is removed, so (a, b, null)
		// gives two sub-actions.
		if(pas[pas.Length-1]==null)
		{
			List<object> erase = new List<object>(pas);
			
			erase.RemoveAt(erase.Count-1);
			
			pas = erase.ToArray();
		}
		
		CCSequence seq = new CCSequence();
		
		seq.actionType = CCActionType_CCSequence;
		seq.subActions = new List<object>(pas);
		
		return seq;
	}

	/// <summary>
	/// Goes through actions, so a trailing null in pas.data is stripped the same way.
	/// </summary>
	public static CCSequence actionWithArray(NSMutableArray pas)
	{
		CCSequence ac = CCSequence.actions(pas.data.ToArray());
		
		return ac;
	}
}
