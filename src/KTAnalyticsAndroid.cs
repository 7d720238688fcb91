/*
 * Converts analytics values to Java boxed types and forwards them to the KTPlay adapter.
 * SetUserProperty sends one property; LogEvent fills a java.util.HashMap from a Hashtable and
 * sends it with the event name. Both accept only exact int, long, double, string and bool values.
 */
using UnityEngine;
using System;
using System.Collections;

public class KTAnalyticsAndroid : MonoBehaviour
{
	
	//only support limited types
	public static void SetUserProperty(string name, object value)
	{
		// Type tests match the exact boxed type, so a float, short or any other value matches no
		// branch and no call is made.
		if(value is int)
		{
			AndroidJavaObject intObject = new AndroidJavaObject("java.lang.Integer", (int)value);
			KTPlayAndroid.joKTPlayAdapter.CallStatic("setUserProperty", name, intObject);
		}
		else if (value is long)
		{
			AndroidJavaObject longObject = new AndroidJavaObject("java.lang.Long", (long)value);
			KTPlayAndroid.joKTPlayAdapter.CallStatic("setUserProperty", name, longObject);
		}
		else if (value is double)
		{
			AndroidJavaObject doubleObject = new AndroidJavaObject("java.lang.Double", (double)value);
			KTPlayAndroid.joKTPlayAdapter.CallStatic("setUserProperty", name, doubleObject);
		}
		else if (value is string)
		{
			KTPlayAndroid.joKTPlayAdapter.CallStatic("setUserProperty", name, (string)value);
		}
		else if (value is bool)
		{
			AndroidJavaObject boolObject = new AndroidJavaObject("java.lang.Boolean", (bool)value);
			KTPlayAndroid.joKTPlayAdapter.CallStatic("setUserProperty", name, boolObject);
		}
	}
	
	//only support limited types: int long double string bool
	public static void LogEvent(string name, Hashtable properties)
	{
		// A null table logs nothing, whereas an empty table still logs the event with an empty
		// map.
		if (null == properties)
		{
			return;
		}
		
		AndroidJavaObject hashMap = new AndroidJavaObject ("java.util.HashMap");
		// Entries whose value has an unsupported type are skipped silently; the event is still
		// logged with the remaining entries.
		foreach(DictionaryEntry kvps in properties)
		{
			if (kvps.Value is int)
			{
				AndroidJavaObject intObj = new AndroidJavaObject ("java.lang.Integer",(int)kvps.Value);
				hashMap.Call<String>("put", kvps.Key, intObj);
			}
			else if (kvps.Value is long)
			{
				AndroidJavaObject longObj = new AndroidJavaObject("java.lang.Long", (long)kvps.Value);
				hashMap.Call<String>("put", kvps.Key, longObj);
			}
			else if (kvps.Value is double)
			{
				AndroidJavaObject doubleObj = new AndroidJavaObject("java.lang.Double", (double)kvps.Value);
				hashMap.Call<String>("put", kvps.Key, doubleObj);
			}
			else if (kvps.Value is string)
			{
				hashMap.Call<String>("put", kvps.Key, (string)kvps.Value);
			}
			else if (kvps.Value is bool)
			{
				AndroidJavaObject boolObj = new AndroidJavaObject("java.lang.Boolean", (bool)kvps.Value);
				hashMap.Call<String>("put", kvps.Key, boolObj);
			}
		}
		
		KTPlayAndroid.joKTPlayAdapter.CallStatic("logEvent", name, hashMap);
	}

}
