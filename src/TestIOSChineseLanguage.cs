/*
 * Declares an empty class; nothing in it runs.
 */
using UnityEngine;
using LitJson;

public class TestIOSChineseLanguage
{
}
