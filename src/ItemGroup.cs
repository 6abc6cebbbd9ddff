/*
 * Toggles a set of pickups together. Awake collects every direct child, OnEnable reactivates them
 * all and OnDisable deactivates them, so items hidden after pickup come back when Module turns the
 * group on again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemGroup : MonoBehaviour
{
    //Lista de hijos que cuenta el item group
    public List<Transform> items;

    private void Awake()
    {
        GetAllItems<Transform>(items);
    }

    private void Reset()
    {
        for(int i=0; i< items.Count; i++)
        {
            items[i].gameObject.SetActive(true);
        }
    }

    private void Hide()
    {
        for(int i=0;i< items.Count; i++)
        {
            items[i].gameObject.SetActive(false);
        }
    }

    private void GetAllItems<T>(List<T> listToAdd) where T : Component
    {
        T tAux;
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Only direct children are scanned; grandchildren are not collected.
            tAux = this.transform.GetChild(i).GetComponent<T>();
            if (tAux != null)
            {
                listToAdd.Add(tAux);
            }
        }
    }
    private void OnEnable()
    {
        Reset();
    }
    private void OnDisable()
    {
        Hide();
    }
}
