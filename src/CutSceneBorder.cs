using UnityEngine;

/// <summary>
/// Holds no behaviour of its own; its Start and Update bodies are empty.
/// </summary>
public class CutSceneBorder : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
