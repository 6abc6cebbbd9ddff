/*
 * One reusable road segment that PatternSystem places end to end. Awake caches the child item
 * groups, spline line, fuel pack and nitro, records the spline's end point and deactivates the
 * object. Each enable shows a random number of item groups, and each disable hides those plus the
 * fuel pack and nitro. PatternSystem adds FinalKnotPos to place the next module and calls
 * EnableFuelPack and EnableNitro.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MegaShapeLoft))]
[RequireComponent(typeof(RoadType))]
[RequireComponent(typeof(MeshCollider))]
public class Module : MonoBehaviour
{
    public enum TypeOfModules
    {
        Standar,
        Special,
        Start
    }

    public enum ModuleLevel
    {
        Level1,
        Level2,
        Level3,

        /// <summary>
        /// Counts the real levels; PatternSystem stops advancing at Level3.
        /// </summary>
        TotalLevels
    }

    public Transform barricadePos;
    public TypeOfModules typeOfModule;
    public ModuleLevel moduleLevel;

    private MegaShapeLine line;
    private Vector3 finalKnotPos;
    public Vector3 FinalKnotPos
    {
        get { return finalKnotPos; }
    }

    [Space(10)]
    //Ítems que tendrá cada módulo, y que usará el sistema de patrones para añadirlos
    //a los módulos que aparezcan
    private Transform fuelPack;
    private Transform nitro;

    [HideInInspector]
    public List<ItemGroup> itemGroups;
    private int itemGroupsToActivate;

    #region BUILT IN METHODS
    private void Awake()
    {
        GetAllItems<ItemGroup, ItemGroup>(itemGroups);
        line = GetAllItems<MegaShapeLine, MegaShapeLine>();
        fuelPack = GetAllItems<FuelPack, Transform>();
        nitro = GetAllItems<Nitro, Transform>();

        GetFinalKnotPoint();

        if (fuelPack)
            fuelPack.gameObject.SetActive(false);

        if (nitro)
            nitro.gameObject.SetActive(false);

        this.gameObject.SetActive(false);
    }

    private void Reset()
    {
        if (typeOfModule == TypeOfModules.Special)
            EnableNitro();

        // Integer Random.Range excludes its upper bound, so with 4 groups between 0 and 3 turn on,
        // always the first ones in list order; Hide relies on this count.
        itemGroupsToActivate = Random.Range(0, itemGroups.Count);
        for (int i = 0; i < itemGroupsToActivate; i++)
        {
            itemGroups[i].gameObject.SetActive(true);
        }
    }

    private void Hide()
    {
        if (fuelPack)
            fuelPack.gameObject.SetActive(false);

        if (nitro)
            nitro.gameObject.SetActive(false);

        for (int i = 0; i < itemGroupsToActivate; i++)
        {
            itemGroups[i].gameObject.SetActive(false);
        }
    }
    #endregion
    #region METHODS

    private void GetFinalKnotPoint()
    {
        // Takes the last knot of the first spline as the point where the next module attaches.
        int finalKnotIndex = line.splines[0].knots.Count - 1;
        finalKnotPos = line.splines[0].knots[finalKnotIndex].p;
    }

    public bool EnableFuelPack()
    {
        if (fuelPack)
        {
            fuelPack.gameObject.SetActive(true);
            // Returning true lets PatternSystem clear its fuel request, while false keeps it
            // pending for a later module.
            return true;
        }

        return false;
    }

    public void EnableNitro()
    {
        if (nitro)
            nitro.gameObject.SetActive(true);
    }

    private TOut GetAllItems<TFind, TOut>(List<TOut> listToAdd = null)
                            where TFind : Component
                            where TOut : Component
    {
        TFind fAux = null;
        for (int i = 0; i < transform.childCount; i++)
        {
            fAux = this.transform.GetChild(i).GetComponent<TFind>();
            if (fAux != null)
            {
                // With a list, every match is added; without one, the first match is returned, or
                // null if there is none.
                if (listToAdd != null)
                    listToAdd.Add(fAux.GetComponent<TOut>());
                else
                {
                    return fAux.GetComponent<TOut>();
                }
            }
        }

        return null;
    }
    #endregion
    #region EVENTS
    private void OnEnable()
    {
        Reset();
    }

    private void OnDisable()
    {
        Hide();
    }
    #endregion
}
