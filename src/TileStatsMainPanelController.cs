/*
 * Shows the hovered tile's attributes as whole percentages. Hover events from TileSelectionManager
 * call init. On a null tile, init hides the panel. Otherwise it stores the tile and writes each
 * configured attribute into its label.
 */
using UnityEngine;
using System.Collections.Generic;
using TMPro;
using System;

public class TileStatsMainPanelController : MonoBehaviour
{
    [System.Serializable]
    public class PropertyToEvent {
        [SerializeField]
        private TileAttribute attribute;

        public TMP_Text percentage;

        public void publishValue(Tile tile) {
            // An attribute value of 0.456 becomes 45.6, which rounds to 46 and shows as "46%".
            this.percentage.text = Mathf.RoundToInt(tile.GetAttributeValue(attribute)*100).ToString()+"%";
        }
    }

    Tile _tile;
    [SerializeField]
    private List<PropertyToEvent> publishPropertyValues;
    public void init(Tile tile){
        if(tile == null){
            gameObject.SetActive(false);
            return;
        }
        gameObject.SetActive(true);
        this._tile = tile;
        updateValues();
    }

    private void Start() {
        TileSelectionManager.OnTileHovered += init;
        // Starts hidden until the first hover event arrives.
        gameObject.SetActive(false);
    }
    private void OnDestroy() {
        TileSelectionManager.OnTileHovered -= init;
    }

    private void updateValues(){
        if(_tile == null) return;
        foreach(PropertyToEvent property in publishPropertyValues){
            property.publishValue(_tile);
        }
    }
}
