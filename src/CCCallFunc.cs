/*
 * Builds an action that calls a named public method on a target object by reflection and then
 * completes at once.
 */
using UnityEngine;

public class CCCallFunc : CCActions
{
	public object target = null;
	public string methodName = null;
	public object[] paras = null;

	public CCCallFunc(object tra,string  mn, params  object[]  pas)
	{
		actionType = CCActionType_CallFunc;

		target = tra;

		methodName = mn;

		// An empty or missing argument list is stored as null, so Invoke gets no arguments.
		paras = null;

		if(pas != null && pas.Length>0)
		{
			paras = pas;
		}
	}

	public static CCCallFunc  act(object tra,string  mn)
	{
		// The null literal binds as the whole params array, so paras ends up null.
		return act(tra,mn,null);
	}
	public static CCCallFunc  act(object tra,string  mn ,params  object[]  pas)
	{
		CCCallFunc c = new CCCallFunc(tra,mn,pas);
		return c;
	}
}
