/*
 * Base bulletin slot whose SetContent does nothing until a subclass overrides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBulletinElement : MonoBehaviour
{
    public string customLookup;
    public virtual void SetContent(string content)
    {
        
    }



}
