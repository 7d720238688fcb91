/*
 * Wraps a Vector2 so points compare by coordinates and can key dictionaries; the CGPoint and
 * Vector2 methods build and read it the same way.
 */
using UnityEngine;
using LitJson;

public class NSValue {
		private object data;
		public NSValue (object d)
		{
				data = d;
		}

	/// <summary>
	/// Hashes the text of both coordinates, so (1.5, 2) hashes "1.5,2"; Equals compares the
	/// coordinates, so equal coordinates act as equal keys.
	/// </summary>
	public override int GetHashCode()
	{
		Vector2 tmp=(Vector2)data;
		return (tmp.x+","+tmp.y).GetHashCode();
	}
	
	public override bool Equals (object obj)
	{
		return Equals(obj as NSValue);
	}
	public bool Equals(NSValue obj)
	{
		if(obj == null)
		return false;
		else
		return obj.Vector2Value().x==Vector2Value().x && obj.Vector2Value().y==Vector2Value().y;
	}
		public static NSValue valueWithCGPoint (Vector2 inp)
		{
				return new NSValue(inp);
		}

	public static NSValue valueWithVector2 (Vector2 inp)
	{
		return new NSValue(inp);
	}



	public Vector2 CGPointValue ()
		{
			Vector2 tmp=(Vector2)data;
			return new Vector2(tmp.x,tmp.y);
		}

	public Vector2 Vector2Value ()
	{
		Vector2 tmp=(Vector2)data;
		return new Vector2(tmp.x,tmp.y);
	}
}
