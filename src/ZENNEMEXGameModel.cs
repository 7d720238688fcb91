/*
 * The save data: numbers kept in PlayerPrefs under opaque keys, stored as they are. Every change
 * is written and saved at once, so it survives a restart; a key never written reads as 0. Long
 * and double values are kept as invariant-culture strings.
 */
using System.Globalization;
using UnityEngine;

public class ZENNEMEXGameModel {
    // Set when the class is first touched, before any reader can use it.
    public static ZENNEMEXGameModel INSTANCE = new ZENNEMEXGameModel();

    public static ZENNEMEXGameModel getInstance() {
        return ZENNEMEXGameModel.INSTANCE;
    }

    public int getIntData(string key) {
        return PlayerPrefs.GetInt(key, 0);
    }

    public long getLongData(string key) {
        return long.Parse(PlayerPrefs.GetString(key, "0"), CultureInfo.InvariantCulture);
    }

    public double getDoubleData(string key) {
        return double.Parse(PlayerPrefs.GetString(key, "0"), CultureInfo.InvariantCulture);
    }

    public void changeData_intValue(string key, int value) {
        PlayerPrefs.SetInt(key, value);
        PlayerPrefs.Save();
    }

    public void changeData_doubleValue(string key, double value) {
        PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }

    public void changeIntData_ByIntValue(string key, int delta) {
        this.changeData_intValue(key, this.getIntData(key) + delta);
    }

    public void changeLongData_ByIntValue(string key, int delta) {
        PlayerPrefs.SetString(key, (this.getLongData(key) + delta).ToString(CultureInfo.InvariantCulture));
        PlayerPrefs.Save();
    }
}
