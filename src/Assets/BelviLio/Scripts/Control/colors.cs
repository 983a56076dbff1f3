/*
 * Defines the six ball colors; movements cycles through them by index 0 to 5 in this order, and
 * ball starts on orange.
 */
using UnityEngine;

public class colors : MonoBehaviour
{
    public static Color colorOrange = new Color(215f / 255f, 49f / 255f, 0f / 255f);
    public static Color colorBlue = new Color(50f / 255f, 226f / 255f, 241f / 255f);
    public static Color colorYellow = new Color(255f / 255f, 232f / 255f, 15f / 255f);
    public static Color colorViolet = new Color(140f / 255f, 18f / 255f, 251f / 255f);
    public static Color colorPink = new Color(255f / 255f, 0f / 255f, 128f / 255f);
    public static Color colorGreen = new Color(52f / 255f, 255f / 255f, 33f / 255f);
}
