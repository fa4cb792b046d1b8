/*
 * Static address strings: two remote text files read by ReadText and ReadTextExit, and two store
 * pages opened instead when no remote image loaded.
 */
using UnityEngine;
using UnityEngine.UI;

public class Constant : MonoBehaviour {
	public static string SPLASH_URL= "http://promo.example/po/s.txt";
	public static string EXIT_URL= "http://promo.example/po/e.txt";
	public static string OFFLINE_SPLASH_URL="https://play.google.com/store/apps/details?id=com.example.motobikeracing";
	public static string OFFLINE_EXIT_URL="https://play.google.com/store/apps/details?id=com.example.games.turboboatrace";
}
