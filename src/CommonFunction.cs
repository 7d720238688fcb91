/*
 * Wrappers that give .NET collections camel-case collection calls. NSMutableArray wraps a
 * List<object> and NSMutableDictionary wraps a Dictionary<object,object>. JWExtensions adds
 * extension methods on almost any object: int and float conversion, string splitting, random
 * numbers, epoch seconds and Unity-aware null checks. Both wrappers expose their backing
 * collection as a public field, so callers can mix wrapper calls with direct List or Dictionary
 * access on the same data. The copy helpers make shallow copies: the new container holds the same
 * element references.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class NSMutableArray
{
	public List<object> data = new List<object>();
	public NSMutableArray ()
	{
	}
	public int count {
		get {
			return data.Count;
		}
	}
	/// <summary>
	/// Because pars is a params array, passing a single object[] spreads its elements into the
	/// list, while separate arguments each become one element.
	/// </summary>
	public static NSMutableArray arrayWithObjects (params object[] pars)
	{
		return new NSMutableArray () {
			data = new List<object> (pars)
		};
	}
	public object objectAtIndex (int index)
	{
		return data [index];
	}
	public void addObject (object o)
	{
		data.Add (o);
	}
	/// <summary>
	/// Swaps two slots in place. An equal i and j leaves the list unchanged, and an index outside
	/// 0..count-1 throws ArgumentOutOfRangeException.
	/// </summary>
	public void exchangeObjectAtIndexWithObjectAtIndex (int i, int j)
	{
		object t = data [i];
		data [i] = data [j];
		data [j] = t;
	}
	public static NSMutableArray alloc ()
	{
		return new NSMutableArray ();
	}
	public NSMutableArray  init ()
	{
		return this;
	}
	/// <summary>
	/// Lets foreach run directly over an NSMutableArray; adding or removing elements inside that
	/// loop makes the enumerator throw InvalidOperationException.
	/// </summary>
	public List < object >.Enumerator GetEnumerator ()
	{
		return data.GetEnumerator ();
	}
	public bool containsObject (object test)
	{
		return data.Contains (test);
	}	
	public static NSMutableArray arrayCopyFrom (object[] fromData)
	{
		return new NSMutableArray () {
			data = new List<object> (fromData)
		};
	}
	public int indexOfObject (object o)
	{
		return data.IndexOf (o);
	}
	public static NSMutableArray arrayWithArray (NSMutableArray ori)
	{
		return new NSMutableArray () {
			data = new List<object> (ori.data)
		};
	}
	public static NSMutableArray arrayWithArray (object[] ori)
	{
		return new NSMutableArray () {
			data = new List<object> (ori)
		};
	}
	public void removeObjectAtIndex (int x)
	{
		data.RemoveAt (x);
	}
	/// <summary>
	/// Removes only the first element equal to o; an element that is not there is ignored.
	/// </summary>
	public void removeObject (object o)
	{
		data.Remove (o);
	}
	public void removeAllObjects ()
	{
		data.Clear ();
	}
	/// <summary>
	/// Reads index count-1, so an empty array throws ArgumentOutOfRangeException; removeLastObject
	/// has the same precondition.
	/// </summary>
	public object lastObject ()
	{
		return data [data.Count - 1];
	}
	public void removeLastObject ()
	{
		removeObjectAtIndex (data.Count - 1);
	}
}

public class NSMutableDictionary
{
	public Dictionary<object,object> dictionary = new Dictionary<object, object> ();
	
	public NSMutableDictionary ()
	{
	}
	public int count {
		get {
			return dictionary.Count;
		}
	}
	/// <summary>
	/// This indexer read throws KeyNotFoundException for an absent key, unlike the objectForKey
	/// overloads, which return null.
	/// </summary>
	public object valueForKey (object key)
	{
		return dictionary [key];
	}
	public object objectForKey (NSNumber key)
	{
		if (dictionary.ContainsKey (key)) {
			return dictionary [key];
		}
		return 
			null;
	}
	public object objectForKey (NSValue key)
	{
		if (dictionary.ContainsKey (key)) {
			return dictionary [key];
		}
		return 
			null;
	}
	public object objectForKey (string key)
	{
		if (dictionary.ContainsKey (key)) {
			return dictionary [key];
		}
		return 
			null;
	}
	public void setValue_forKey (object value, string key)
	{
		setObject_forKey (value, (object)key);
	}
	/// <summary>
	/// Remove followed by Add acts as an overwrite, so a second value for an existing key replaces
	/// the first instead of making Add throw. A null key throws ArgumentNullException.
	/// </summary>
	private void setObject_forKey (object value, object key)
	{
		if (dictionary.ContainsKey (key)) {
			dictionary.Remove (key);
		}
		dictionary.Add (key, value);
	}
	/// <summary>
	/// Each typed overload casts its key to object so that overload resolution picks the private
	/// method; without the cast the string overload would call itself recursively.
	/// </summary>
	public void setObject_forKey (object value, NSNumber key)
	{
		setObject_forKey (value, (object)key);
	}
	public void setObject_forKey (object value, string key)
	{
		setObject_forKey (value, (object)key);
	}
	public void setObject_forKey (object value, NSValue key)
	{
		setObject_forKey (value, (object)key);
	}
	public void removeObjectForKey (NSNumber key)
	{
		if (dictionary.ContainsKey (key)) {
			dictionary.Remove (key);
		}
	}
	public void removeObjectForKey (int key)
	{
		if (dictionary.ContainsKey (key)) {
			dictionary.Remove (key);
		}
	}	
	public void removeObjectForKey (NSValue key)
	{
		if (dictionary.ContainsKey (key)) {
			dictionary.Remove (key);
		}
	}
	public static NSMutableDictionary dictionaryWithDictionary (NSMutableDictionary ori)
	{
		return new NSMutableDictionary () {
			dictionary = new Dictionary<object,object> (ori.dictionary)
		};
	}
	public static NSMutableDictionary alloc ()
	{
		return new NSMutableDictionary ();
	}
	public NSMutableDictionary init ()
	{
		return this;
	}
	/// <summary>
	/// foreach over the dictionary yields keys, not key-value pairs; read each value with
	/// objectForKey or valueForKey.
	/// </summary>
	public Dictionary < object, object >.KeyCollection.Enumerator GetEnumerator ()
	{
		return dictionary.Keys.GetEnumerator ();
	}
	public void removeAllObjects ()
	{
		dictionary.Clear ();
	}
}

public class NSObject
{
	public NSObject ()
	{
	}
}

public struct ccColor3B
{
	public byte r;
	public byte g;
	public byte b;
	/// <summary>
	/// Each int is cast to byte and keeps only its low eight bits in the default unchecked context,
	/// so 300 stores 44 and -1 stores 255.
	/// </summary>
	public ccColor3B (int u, int v, int w)
	{
		r = (byte)u;
		g = (byte)v;
		b = (byte)w;
	}
}


public static class JWExtensions
{
	static System.Random rand = new System.Random ();
	
	public static int intValue (this string str)
	{
		return int.Parse (str);
	}
	public static int intValue (this int str)
	{
		return str;
	}
	/// <summary>
	/// Dispatches on the runtime type. Strings are parsed and boxed ints are unboxed. Any other
	/// type reaches an unboxing cast that throws InvalidCastException, for example a boxed long. A
	/// null argument throws NullReferenceException at GetType.
	/// </summary>
	public static int intValue (this object str)
	{
		Type t = str.GetType ();
		if (t == typeof(string))
			return int.Parse ((string)str);
		
		if (t == typeof(int))
			return (int)str;
		
		if (t == typeof(NSNumber))
			return ((NSNumber)str).intValue (); 
		
		return
			(int)str;
	}
	/// <summary>
	/// Same dispatch as intValue, so a boxed double or int throws at the final cast. float.Parse
	/// follows the current culture's decimal separator.
	/// </summary>
	public static float floatValue (this object str)
	{
		Type t = str.GetType ();
		if (t == typeof(string))
			return float.Parse ((string)str);
		
		if (t == typeof(float))
			return (float)str;
		
		if (t == typeof(NSNumber))
			return ((NSNumber)str).floatValue (); 
		
		return
			(float)str;
	}
	public static float floatValue (this string str)
	{
		return float.Parse (str);
	}
	public static float floatValue (this float str)
	{
		return str;
	}
	public static int count (this NSMutableArray arr)
	{
		return arr.count;
	}
	/// <summary>
	/// StringSplitOptions.None keeps empty entries, so splitting "a,,b" on "," gives "a", "", "b".
	/// A non-string argument throws InvalidCastException.
	/// </summary>
	public static NSMutableArray componentsSeparatedByString (this object str, string separator)
	{
		string [] parts = ((string)str).Split (new string[]{separator}, StringSplitOptions.None);
		return NSMutableArray.arrayCopyFrom (parts);
	}
	public static bool isEqualToString (this string  ori, string comp)
	{
		return ori.Equals (comp);
	}
	public static Vector2 ccp (this object o, float x, float y)
	{
		return new Vector2 (x, y);
	}
	/// <summary>
	/// Returns a non-negative int below int.MaxValue from the shared generator; the receiver is
	/// ignored.
	/// </summary>
	public static int arc4random (this object o)
	{
		return rand.Next ();
	}
	public static int arc4random ()
	{
		return rand.Next ();
	}
	/// <summary>
	/// GetMethod sees only public methods and throws AmbiguousMatchException when the name is
	/// overloaded.
	/// </summary>
	public static 
		bool respondsToSelector (this object objectToCheck, string methodName)
	{
		Type type = objectToCheck.GetType ();
		return type.GetMethod (methodName) != null;
	}
	public static Vector3 cc3v (this object o, float x, float y, float z)
	{
		return new Vector3 (x, y, z);
	}
	public static
		DateTime epochStart = new System.DateTime (1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
	/// <summary>
	/// Gives seconds since the Unix epoch with a fraction, so 1500 elapsed milliseconds give 1.5.
	/// </summary>
	public static double timeIntervalSince1970 (this object o)
	{
		System.TimeSpan epochTimeSpan = System.DateTime.UtcNow - epochStart;
		return epochTimeSpan.TotalMilliseconds / 1000;
	}
	/// <summary>
	/// Clones the GameObject in no.go, reuses the clone's CC3Node or adds one when it has none,
	/// then detaches ccNode2.go from any parent.
	/// </summary>
	public static CC3Node copy (this CC3Node no)
	{
		GameObject noInstantiate = GameObject.Instantiate (no.go);
		CC3Node ccNode = noInstantiate.GetComponent<CC3Node> ();
		CC3Node ccNode2 = null;
		if (ccNode != null) {
			ccNode2 = ccNode;
		} else {
			ccNode2 = noInstantiate.AddComponent<CC3Node> ();
		
		}
		
		ccNode2.go.transform.parent = null;
		return ccNode2;
		
	}
	
	public static List<object> copy(this List<object> o) {
		return new List<object>(o);
	}
	
	// A destroyed UnityEngine.Object counts as null, as Unity's own == says.
	public static bool isNull (this object o)
	{
		if (o is UnityEngine.Object)
			return (UnityEngine.Object)o == null;
		return o == null;
	}
	/// <summary>
	/// Returns true when both values are null-like and false when only one is; otherwise o.Equals
	/// decides. A destroyed Unity object compared with null gives true.
	/// </summary>
	public static bool isEqual (this object o, object other)
	{
		if (isNull (o) || isNull (other))
			return isNull (o) && isNull (other);
		return o.Equals (other);
	}
}
