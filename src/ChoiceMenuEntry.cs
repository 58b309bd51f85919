/*
 * Holds one choice entry's button, texts and icon, which ChoiceMenu.Show fills in.
 */
using UnityEngine;

using UnityEngine.UI;



public class ChoiceMenuEntry : MonoBehaviour

{

    [SerializeField] public Button button;



    [SerializeField] public TranslateTextmeshPro title;

    [SerializeField] public TranslateTextmeshPro description;

    [SerializeField] public Image Icon;

}
