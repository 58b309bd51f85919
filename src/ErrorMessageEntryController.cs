/*
 * Passes its message to a UnityEvent in Start, then destroys its own object after a lifetime
 * measured in unscaled seconds.
 */
using System.Collections;

using UnityEngine;

using UnityEngine.Events;



public class ErrorMessageEntryController : MonoBehaviour

{

    [SerializeField]

    private UnityEvent<string> publishMessageToShow;



    private string _messageToShow;

    private float _ttl;



    /// <summary>
    /// Must be called before Start runs, which holds when it is called in the same frame as
    /// Instantiate.
    /// </summary>
    public void init(string messageToShow, float ttl)

    {

        _messageToShow = messageToShow;

        _ttl = ttl;

    }



    private void Start()

    {

        publishMessageToShow.Invoke(_messageToShow);

        StartCoroutine(killCoroutine());

    }



    private IEnumerator killCoroutine()

    {

        // The realtime wait lets the entry expire even while timeScale is zero.
        yield return new WaitForSecondsRealtime(_ttl);

        Destroy(gameObject);



    }





}
