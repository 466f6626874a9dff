/*
 * Component exposing a single public integer height value.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
public class HeightIphoneX : MonoBehaviour
{
    public int Height;
}
