/*
 * Checks persistent save values, the NS-style collection and value wrappers, and startup random
 * seeding. Values are written through ZENNEMEXGameModel, the host is reset, and they are read back
 * through the same instance.
 */
using System;
using UnityEngine;
using Xunit;

public class CoreTests
{
	/// <summary>
	/// One key string shared by the writes and the reads.
	/// </summary>
	const string Stars = "U(F*jjj3josfe3j(&*Y&F";

	// Int, long and double values are 0 when unset, change by delta (negative spends) and survive a restart.
	[Fact]
	public void SaveDataSurvivesRestart()
	{
		TestHost.Fresh();
		ZENNEMEXGameModel model = ZENNEMEXGameModel.getInstance();
		Assert.Equal(0, model.getIntData(Stars));
		Assert.Equal(0L, model.getLongData("best"));
		Assert.Equal(0.0, model.getDoubleData("time"));

		model.changeData_intValue(Stars, 500);
		// Int deltas add up: 500 then -200 leaves 300.
		model.changeIntData_ByIntValue(Stars, -200);
		model.changeLongData_ByIntValue("best", int.MaxValue);
		// Two int.MaxValue deltas push the long past the int range: 2 × 2147483647 − 4 =
		// 4294967290.
		model.changeLongData_ByIntValue("best", int.MaxValue);
		model.changeLongData_ByIntValue("best", -4);
		model.changeData_doubleValue("time", 1712345678.125);
		EngineHost.Reset();

		Assert.Equal(300, model.getIntData(Stars));
		Assert.Equal(2L * int.MaxValue - 4, model.getLongData("best"));
		Assert.Equal(1712345678.125, model.getDoubleData("time"));
		Assert.Equal(0, model.getIntData("never written"));
	}

	// Numbers and points key dictionaries by value; strings split and convert.
	[Fact]
	public void CollectionsAndValuesCompareByValue()
	{
		TestHost.Fresh();
		NSMutableDictionary dic = NSMutableDictionary.alloc().init();
		dic.setObject_forKey("three", NSNumber.numberWithInt(3));
		// This key equals the one above by value, so it replaces "three". The dictionary ends with
		// two entries, counting the point.
		dic.setObject_forKey("III", NSNumber.numberWithInt(3));
		dic.setObject_forKey("point", NSValue.valueWithCGPoint(new Vector2(1.5f, 2f)));
		Assert.Equal(2, dic.count);
		Assert.Equal("III", dic.objectForKey(NSNumber.numberWithInt(3)));
		// A CGPoint value and a Vector2 value with equal coordinates count as the same key.
		Assert.Equal("point", dic.objectForKey(NSValue.valueWithVector2(new Vector2(1.5f, 2f))));
		Assert.Null(dic.objectForKey(NSNumber.numberWithInt(4)));
		Assert.Equal(new Vector2(1.5f, 2f), NSValue.valueWithCGPoint(new Vector2(1.5f, 2f)).Vector2Value());

		// Empty fields are kept, so "7,,2.5" gives three parts with "" in the middle.
		NSMutableArray parts = JWExtensions.componentsSeparatedByString("7,,2.5", ",");
		Assert.Equal(3, parts.count);
		Assert.Equal("", parts.objectAtIndex(1));
		Assert.Equal(7, JWExtensions.intValue(parts.objectAtIndex(0)));
		Assert.Equal(2.5f, JWExtensions.floatValue(parts.objectAtIndex(2)));
		Assert.Equal(9, JWExtensions.intValue((object)NSNumber.numberWithInt(9)));
		Assert.Equal(0.5f, JWExtensions.floatValue((object)NSNumber.numberWithFloat(0.5f)));
	}

	/// <summary>
	/// Each call resets the host and boots the shell, then takes three draws from the seeded
	/// generator.
	/// </summary>
	static int[] SequenceAfterBoot()
	{
		TestHost.Fresh();
		TestHost.BootShell();
		return new[] { UnityEngine.Random.Range(0, int.MaxValue), UnityEngine.Random.Range(0, int.MaxValue), UnityEngine.Random.Range(0, int.MaxValue) };
	}

	// Each launch seeds the random numbers from the time, so two launches differ.
	[Fact]
	public void LaunchesGetDifferentRandomSeeds()
	{
		int[] first = SequenceAfterBoot();
		// The short sleep makes the time-based seed differ between the two boots.
		System.Threading.Thread.Sleep(5);
		int[] second = SequenceAfterBoot();
		Assert.NotEqual(first, second);
	}
}
