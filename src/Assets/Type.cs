/*
 * Holds a text label that ItemPickup reads to choose the pickup's effect.
 */
using UnityEngine;
using UnityEngine.UI;

public class Type : MonoBehaviour
{
    public string type;
}
