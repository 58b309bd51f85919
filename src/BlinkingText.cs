using TMPro;

using UnityEngine;



/// <summary>
/// Fades the text alpha between 0 and 1 and back again.
/// </summary>
public class BlinkingText : MonoBehaviour

{

    [SerializeField] private TextMeshProUGUI text;

    [SerializeField] private float blinkSpeed = 3f;



    // Start is called before the first frame update

    void Start()

    {



    }



    // Update is called once per frame

    void Update()

    {

        var tempColor = text.color;

        // One full fade down and back takes 2 / blinkSpeed seconds, so the default 3 takes about
        // 0.67 s.
        tempColor.a = Mathf.PingPong(Time.time * blinkSpeed, 1f);

        text.color = tempColor;

    }

}
