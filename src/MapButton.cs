using UnityEngine;
using UnityEngine.Events;

public class MapButton : MonoBehaviour
{
    public UnityEvent onClick;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        onClick.Invoke();
    }
}
