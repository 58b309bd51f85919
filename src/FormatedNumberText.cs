/*
 * Writes a number into a text field using a numeric format string, from either a float or a
 * string.
 */
using TMPro;

using UnityEngine;



public class FormatedNumberText : MonoBehaviour

{

    [SerializeField] private string format;



    [SerializeField] private TMP_Text text;



    public void SetNumber(string numberStr)

    {

        // float.Parse uses the current culture and throws on text that is not a number.
        float number = float.Parse(numberStr);



        text.text = number.ToString(format);

    }

    public void SetNumber(float number)

    {

        text.text = number.ToString(format);

    }

}
