/*
 * Platform-neutral analytics entry points that forward unchanged to KTAnalyticsAndroid, which does
 * the type conversion and handles the null-table case.
 */
using UnityEngine;
using System.Collections;
using System;

public class KTAnalyticsCommon : MonoBehaviour
{
	/*
     * Set user's properties
     * @param name, property's name
     * @param value, value of property
     *        only support limited types such as int, long, double, string, bool
     */
	public static void SetUserProperty(string name,System.Object value)
	{
		// Values of types other than int, long, double, string and bool are dropped there without
		// error.
		KTAnalyticsAndroid.SetUserProperty(name, value);
	}
	
	//only support limited types int long double string bool
	public static void LogEvent(string name, Hashtable properties)
	{
		KTAnalyticsAndroid.LogEvent(name, properties);
	}
	
}
