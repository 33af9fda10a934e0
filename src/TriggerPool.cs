/*
 * Keeps a list of TriggerStandard instances under this transform and hands out one that is not
 * activated, creating a new copy when none is free. Copies come from a template reference or,
 * failing that, a prefab loaded from a Resources path. Awake fills the list once, optionally
 * starting with the template itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerPool : MonoBehaviour
{
    public int initialInstanceCount = 2;
    public TriggerStandard triggerTemplate;
    public bool includeTemplateInInstances;
    public string triggerResourcePath;

    bool isInitialized;

    List<TriggerStandard> triggerList;

    void Awake()
    {
        if (!isInitialized)
        {
            isInitialized = true;
            triggerList = new List<TriggerStandard>();

            if (includeTemplateInInstances)
            {
                triggerList.Add(triggerTemplate);
            }

            // With initialInstanceCount 2 and includeTemplateInInstances set, the list starts with
            // three entries, the template first.
            for (int i = 0; i < initialInstanceCount; i++)
            {
                CreateNewIndicator();
            }
        }
    }

    public void Init(string resourcePath)
    {
        triggerResourcePath = resourcePath;

        triggerTemplate = Resources.Load<TriggerStandard>(triggerResourcePath);
    }

    public void Init(TriggerStandard triggerTemplate)
    {
        this.triggerTemplate = triggerTemplate;
    }

    public TriggerStandard GetTrigger()
    {
        TriggerStandard trigger = null;

        for (int i = 0; i < triggerList.Count; i++)
        {
            if (!triggerList[i].isActivated)
            {
                trigger = triggerList[i];
                break;
            }
        }

        // Returns null when a new copy is needed but neither a template nor a resource path is
        // set.
        if (trigger == null)
        {
            trigger = CreateNewIndicator();
        }

        return trigger;
    }

    TriggerStandard CreateNewIndicator()
    {
        if (triggerTemplate == null)
        {
            if (string.IsNullOrEmpty(triggerResourcePath))
            {
                Debug.LogError("Attempting to create instance without template or resource path!");
                return null;
            }

            triggerTemplate = Resources.Load<TriggerStandard>(triggerResourcePath);
        }


        TriggerStandard instance = Instantiate(triggerTemplate) as TriggerStandard;
        triggerList.Add(instance);

        // SetParent keeps the world scale by default, so the original local scale is restored to
        // keep the prefab's size relative to the pool.
        Vector3 localScale = instance.transform.localScale;
        instance.transform.SetParent(transform);
        instance.transform.localScale = localScale;

        return instance;
    }

    public void DeactivateAll()
    {
        if (triggerList != null)
        {
            for (int i = 0; i < triggerList.Count; i++)
            {
                triggerList[i].Deactivate();
            }
        }

    }

    /// <summary>
    /// Moves every pooled trigger back under this transform, keeping each one's local scale.
    /// </summary>
    public void ReparentAll()
    {
        if (triggerList != null)
        {
            for (int i = 0; i < triggerList.Count; i++)
            {
                Vector3 localScale = triggerList[i].transform.localScale;
                triggerList[i].transform.parent = transform;
                triggerList[i].transform.localScale = localScale;
            }
        }
    }
}
