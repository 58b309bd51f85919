/*
 * Tab with no behaviour beyond what Tab provides.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class ShipTab : Tab { }
