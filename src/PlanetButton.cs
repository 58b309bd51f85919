/*
 * Holds the serialized references for one planet list entry: its text fields, its click source,
 * and the PlanetInfo it represents, which the creating code fills in.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(EventButton))]
public class PlanetButton : MonoBehaviour
{
    [field:SerializeField]
    public EventButton EventButton { get; private set; }

    [field:SerializeField]
    public TMP_Text Title { get; private set; }

    [field:SerializeField]
    public TMP_Text Biome { get; private set; }

    [field:SerializeField]
    public TMP_Text Resource { get; private set; }

    public PlanetInfo Planet { get; set; }

    public Action OnClick;
}
