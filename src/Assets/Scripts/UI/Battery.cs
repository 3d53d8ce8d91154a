/*
 * Exposes the most recently awakened Battery, with its list of battery RawImages, through a static
 * field.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class Battery : MonoBehaviour
{
    public static Battery instance;
    public List<RawImage> batteryList;
    void Awake()
    {
        instance = this;
    }
}
