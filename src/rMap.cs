/*
 * Holds references to the map view's title, close button and crop cell prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class rMap : MonoBehaviour
{
    public Text titleText;
    public Button closeButton;
    public GameObject cropCellPrefab;
}
