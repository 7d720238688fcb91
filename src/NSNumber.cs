/*
 * Wraps a boxed int or float so it compares by value and can key dictionaries; read it back with
 * the accessor matching how it was built.
 */
using LitJson;
using System;

public class NSNumber : IEquatable<NSNumber> {
		private object data;
		public NSNumber (object d)
		{
				data = d;
		}
	public  override int GetHashCode()
	{
		return data.GetHashCode();
	}
	public override bool Equals (object obj)
	{
		return Equals(obj as NSNumber);
	}
	public  bool Equals(NSNumber obj)
	{
		if(obj == null)
			return false;
		else
			return obj.data.Equals(data);
	}
		public static NSNumber numberWithInt (int x)
		{
				return new NSNumber (x);
		}

		public static NSNumber numberWithFloat (float x)
		{
				return new NSNumber (x);
		}

		/// <summary>
		/// Unboxing needs the exact boxed type, so this throws for a number built with
		/// numberWithInt.
		/// </summary>
		public float floatValue ()
		{
				return (float)data;
		}

		public int intValue ()
		{
				return (int)data;
		}
}
