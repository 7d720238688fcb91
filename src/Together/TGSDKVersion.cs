/*
 * Holds the TGSDK version string as a public static field.
 */
using UnityEngine;

namespace Together{
	public class TGSDKVersion{
		public static string TGSDKVERSION = "1.6.6";
	}
}
