using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Keeps a chain of active modules: the oldest one is recycled once the car has passed it, and a
/// new one is joined to the end of the last.
/// </summary>
public class PatternSystem : MonoBehaviour {

    public enum TypeOfModules
    {
        Start,
        Standar,
        Special,
    }

    public TypeOfModules currentTypeOfModules;
    public Module.ModuleLevel currentLevelModules;
    public Transform initPatternPoint;
    public Transform barricade;
    public GameObject backVehicle;
    public List<Transform> backModules;
    public Transform currentBackModule;

    [Space(15)]
    [Header("Modules ' Folder ' ")]
    public Transform modulesFolder;

    [Header("Used Modules - Pool")]
    public List<Transform> poolUsedModules;

    [Header("Starting Module")]
    public Transform startingModule;

    //Arrays para almacenar las abstracciones de tipos y niveles 
    //de los módulos.
    [Header("Special Modules - Pool")]
    public List<Transform> poolSpecialModules;
    public List<Transform> poolStandarLevel1Modules;
    public List<Transform> poolStandarLevel2Modules;
    public List<Transform> poolStandarLevel3Modules;

    [Space(8)]
    private Transform firstPattern;
    private Vector3 currentInstantiatePosition;

    /// <summary>
    /// Every this many recycles a special module is placed instead of a standard one; zero would
    /// break the modulo.
    /// </summary>
    [Range(4f, 15f)]
    [Space(8)]
    public int numOfReorderBetweenSpecialModule;
    private int numberOfReorder;
    private bool needToPlaceFuel;

    [Range(0f, 100f)]
    [Header("Tanto por ciento de posibilidad de que aparezca un nitro")]
    [Space(8)]
    public int percentToPlaceNitro;

    [Header("Número de modulos para pasar al siguiente nivel")]
    [Range(6, 30f)]
    [Space(8)]
    public int numOfModulesToNextLevel;

    private Transform backLoft;
    #region BUILT IN METHODS
    void Awake()
    {
        currentInstantiatePosition = Vector3.zero;

        // Needs exactly one Pool in the scene; its children are the modules sorted by
        // GroupModulesByType.
        modulesFolder = FindObjectOfType<Pool>().transform;
        startingModule = modulesFolder.GetComponent<Pool>().startingModule;

        GroupModulesByType();
    }

    void Start()
    {
        InitMap();
        // Subscribes to the low-fuel event once; the two handlers swap subscriptions after that.
        WillNeedToPlaceFuelPack();
    }

    void Update()
    {
        CheckIfReorderIsNeeded();
        CheckIfNextLevelIsNeeded();
    }
    #endregion
    #region METHODS

    private TypeOfModules Next()
    {
        // The counter is reset to zero on each level-up, so the special spacing restarts with each
        // level.
        if (numberOfReorder % numOfReorderBetweenSpecialModule == 0 && numberOfReorder != 0)
        {
            return TypeOfModules.Special;
        }

        return TypeOfModules.Standar;
    }

    private void Action()
    {
        switch (currentTypeOfModules)
        {
            case TypeOfModules.Start:
                //Nada porque es el módulo de inicio
                break;
            case TypeOfModules.Standar:
                StandarReorder();
                break;
            case TypeOfModules.Special:
                SpecialReorder();
                break;
        }
    }

    private void CheckIfReorderIsNeeded()
    {
        // Recycles once the car is 80 units beyond the far edge of the oldest module's collider.
        if(SingletonManager.Instance.carController.transform.position.x > firstPattern.position.x + (firstPattern.GetComponent<Collider>().bounds.size.x + 80f))
        {
            numberOfReorder++;

            currentTypeOfModules = Next();
            Action();
        }
    }

    private void CheckIfNextLevelIsNeeded()
    {
        // Level3 is the top, so after that the counter is never reset. With 10 modules per level,
        // the tenth recycle moves Level1 to Level2.
        if(numberOfReorder > 0 && numberOfReorder % numOfModulesToNextLevel == 0 && currentLevelModules < Module.ModuleLevel.Level3)
        {
            numberOfReorder = 0;
            currentLevelModules++;
        }
    }

    private void StandarReorder()
    {
        int indexForNextModule = 0;

        //Desactivo el GameObject que acabo de dejar
        StartCoroutine(DisableGameObject(firstPattern.gameObject));
        //A)Devuelvo el antiguo primero a la lista de su tipo
        AddModuleToList(firstPattern, false);
        //B)Elimino el antiguo primero de la lista de usados
        RemoveModuleFromList(null, true, 0);

        //C)Busco el último padrón usado
        Transform patternPosition = poolUsedModules[poolUsedModules.Count - 1];

        Transform patternInstantiated = null;

        // Level1: 30% Level2 and 70% Level1. Level3: 30% Level3 and 70% Level2.
        switch (currentLevelModules)
        {
            case Module.ModuleLevel.Level1:
                if(Random.Range(0, 100) < 30)
                {
                    indexForNextModule = Random.Range(0, poolStandarLevel2Modules.Count);
                    patternInstantiated = poolStandarLevel2Modules[indexForNextModule];
                }
                else
                {
                    indexForNextModule = Random.Range(0, poolStandarLevel1Modules.Count);
                    patternInstantiated = poolStandarLevel1Modules[indexForNextModule];
                }
                break;
            case Module.ModuleLevel.Level2:
                // Two separate rolls: 10% Level3, then about 9% of the rest gives Level1, so
                // Level2 gets about 81%.
                if (Random.Range(0, 100) < 10)
                {
                    indexForNextModule = Random.Range(0, poolStandarLevel3Modules.Count);
                    patternInstantiated = poolStandarLevel3Modules[indexForNextModule];
                }
                else if (Random.Range(0, 100) > 90)
                {
                    indexForNextModule = Random.Range(0, poolStandarLevel1Modules.Count);
                    patternInstantiated = poolStandarLevel1Modules[indexForNextModule];
                }
                else
                {
                    indexForNextModule = Random.Range(0, poolStandarLevel2Modules.Count);
                    patternInstantiated = poolStandarLevel2Modules[indexForNextModule];
                }

                break;
            case Module.ModuleLevel.Level3:
                if (Random.Range(0, 100) < 30)
                {
                    indexForNextModule = Random.Range(0, poolStandarLevel3Modules.Count);
                    patternInstantiated = poolStandarLevel3Modules[indexForNextModule];
                }
                else
                {
                    indexForNextModule = Random.Range(0, poolStandarLevel2Modules.Count);
                    patternInstantiated = poolStandarLevel2Modules[indexForNextModule];
                }
                break;
        }

        
        //E)Hago que el nuevo patrón esté justo al final del último patrón
        patternInstantiated.position = currentInstantiatePosition + patternPosition.GetComponent<Module>().FinalKnotPos;
        patternInstantiated.gameObject.SetActive(true);

        // Queued here for CheckIfBackVehicleChangeIsNeeded, which takes them in order; a null is
        // queued if no child is tagged "Back".
        backModules.Add(GetBackModuleTransform(patternInstantiated));
        // G)Coloco un pack de fuel en el siguiente patrón
        PlaceFuelPack();

        //H)Coloco un nitro en el siguiente patrón
        PlaceNitro(patternInstantiated);

        //I)Aumento el valor de la posición instanciada para los próximos patrones
        currentInstantiatePosition = patternInstantiated.position;//New point

        //J)Añado a la lista de usados y lo elimino de la lista correspondiente
        AddModuleToList(patternInstantiated, true);
        // The index only refers to the right element if the draw above came from the list matching
        // this module's level; the two must be kept in step.
        RemoveModuleFromList(patternInstantiated, false, indexForNextModule);

        //F)Hago que la variable 'firstpattern' apunte al siguiente patrón
        firstPattern = poolUsedModules[0];

        //Asigno la posición de la barricada
        barricade.position = firstPattern.GetComponent<Module>().barricadePos.position;
    }

    /// <summary>
    /// Works like the standard step, but no fuel pack or nitro roll is done; a special module turns
    /// its nitro on in its own Reset.
    /// </summary>
    private void SpecialReorder()
    {
        //A)Selecciono un patrón de los especiales aleatorio.
        int indexSpecial = Random.Range(0, poolSpecialModules.Count);

        //Desactivo el GameObject que acabo de dejar
        StartCoroutine(DisableGameObject(firstPattern.gameObject));
        
        //0)Devuelvo el antiguo primero a la lista de su tipo
        AddModuleToList(firstPattern, false);
        //1)Elimino el antiguo primero de la lista de usados
        RemoveModuleFromList(null, true, 0);

        //2)Busco el último padrón usado
        Transform patternPosition = poolUsedModules[poolUsedModules.Count - 1];

        //3)Guardo el nuevo padrón a instanciar
        Transform patternInstantiated = poolSpecialModules[indexSpecial];

        //4)Hago que el nuevo patrón esté justo al final del último patrón
        patternInstantiated.position = currentInstantiatePosition + patternPosition.GetComponent<Module>().FinalKnotPos;
		patternInstantiated.gameObject.SetActive(true);
        //5)Aumento el valor de la posición instanciada para los próximos patrones
        currentInstantiatePosition = patternInstantiated.position;

        //6)Añado a la lista de usados y lo elimino de la lista correspondiente
        AddModuleToList(patternInstantiated, true);
        RemoveModuleFromList(patternInstantiated, false, indexSpecial);

        //7)Hago que la variable 'firstpattern' apunte al siguiente patrón
        firstPattern = poolUsedModules[0];

        //Asigno la posición de la barricada
        barricade.position = firstPattern.GetComponent<Module>().barricadePos.position;
    }

    /// <summary>
    /// Unused modules go back to their type pool. Start modules match no case and are not pooled
    /// again.
    /// </summary>
    private void AddModuleToList(Transform moduleToAdd, bool toUsedList = true)
    {
        if(toUsedList)
        {
            poolUsedModules.Add(moduleToAdd);
        }
        else
        {
            Module currModule = moduleToAdd.GetComponent<Module>();
            switch(currModule.typeOfModule)
            {
                case Module.TypeOfModules.Standar:
                    GroupModulesByLevel(currModule);
                    break;
                case Module.TypeOfModules.Special:
                    poolSpecialModules.Add(moduleToAdd);
                    break;
            }
        }
    }

    /// <summary>
    /// When not removing from the used list, the module only gives the type and level; the index is
    /// what is removed.
    /// </summary>
    private void RemoveModuleFromList(Transform moduleToRemove = null,bool fromUsedList = true, int indexToRemove = 0)
    {
        if (fromUsedList)
        {
            poolUsedModules.RemoveAt(indexToRemove);
        }
        else
        {
            Module currModule = moduleToRemove.GetComponent<Module>();
            switch (currModule.typeOfModule)
            {
                case Module.TypeOfModules.Standar:
                    RemoveModulesByLevel(currModule, indexToRemove);
                    break;
                case Module.TypeOfModules.Special:
                    poolSpecialModules.RemoveAt(indexToRemove);
                    break;
            }
        }
    }

    /// <summary>
    /// Puts the start module and then four Level1 modules in a chain. The start module is never in
    /// the used list, so it is never recycled.
    /// </summary>
    private void InitMap()
    {
        //Posiciono el módulo del principio del mapa y el de después
        //para que no salga las barricadas
        startingModule.position = initPatternPoint.position;
        startingModule.gameObject.SetActive(true);

        barricade.position = startingModule.GetComponent<Module>().barricadePos.position;

        currentInstantiatePosition = startingModule.position;

        int index = Random.Range(0, poolStandarLevel1Modules.Count);

        Transform patternInstantiated = poolStandarLevel1Modules[index];
        patternInstantiated.position = currentInstantiatePosition + startingModule.GetComponent<Module>().FinalKnotPos;
        patternInstantiated.gameObject.SetActive(true);

        currentInstantiatePosition = patternInstantiated.position;
        AddModuleToList(patternInstantiated, true);
        RemoveModuleFromList(patternInstantiated, false, index);

        //Posiciono los tres patrones siguientes de manera aleatoria
        for (int i = 0; i < 3; i++)
        {
            //A)Selecciono un patrón de los que no son especiales de manera aleatoria
            index = Random.Range(0, poolStandarLevel1Modules.Count);

            //B)Busco el último patrón usado
            Transform patternPosition = poolUsedModules[poolUsedModules.Count - 1];

            //C)Guardo el nuevo padrón a instanciar
            patternInstantiated = poolStandarLevel1Modules[index];

            //D)Hago que el nuevo patrón esté justo al final del último patrón
            patternInstantiated.position = currentInstantiatePosition + patternPosition.GetComponent<Module>().FinalKnotPos;
            patternInstantiated.gameObject.SetActive(true);

            //E)Aumento el valor de la posición instanciada para los próximos patrones
            currentInstantiatePosition = patternInstantiated.position;

            //F)Añado a la lista de usados y lo elimino de la lista correspondiente
            AddModuleToList(patternInstantiated, true);
            RemoveModuleFromList(patternInstantiated, false, index);
        }

        //G)Hago que la variable 'firstpattern' apunte al siguiente patrón
        firstPattern = poolUsedModules[0];
    }

    /// <summary>
    /// Every Pool child must have a Module. All are switched off, and a second Start module would
    /// replace the first.
    /// </summary>
    private void GroupModulesByType()
    {
        Module currModule;
        for (int i = 0; i < modulesFolder.childCount; i++)
        {
            currModule = modulesFolder.GetChild(i).GetComponent<Module>();
            currModule.gameObject.SetActive(false);

            switch (currModule.typeOfModule)
            {
                case Module.TypeOfModules.Start:
                    startingModule = currModule.transform;
                    break;
                case Module.TypeOfModules.Standar:
                    GroupModulesByLevel(currModule);
                    break;
                case Module.TypeOfModules.Special:
                    poolSpecialModules.Add(currModule.transform);
                    break;
            }
        }
    }

    private void RemoveModulesByLevel(Module moduleToRemove, int indexToRemove)
    {
        switch(moduleToRemove.moduleLevel)
        {
            case Module.ModuleLevel.Level1:
                poolStandarLevel1Modules.RemoveAt(indexToRemove);
                break;
            case Module.ModuleLevel.Level2:
                poolStandarLevel2Modules.RemoveAt(indexToRemove);
                break;
            case Module.ModuleLevel.Level3:
                poolStandarLevel3Modules.RemoveAt(indexToRemove);
                break;
        }
    }

    private void GroupModulesByLevel(Module module)
    {
        switch(module.moduleLevel)
        {
            case Module.ModuleLevel.Level1:
                poolStandarLevel1Modules.Add(module.transform);
                break;
            case Module.ModuleLevel.Level2:
                poolStandarLevel2Modules.Add(module.transform);
                break;
            case Module.ModuleLevel.Level3:
                poolStandarLevel3Modules.Add(module.transform);
                break;
        }
    }

    private void PlaceNitro(Transform mdl)
    {
        if (Random.Range(0, 100) < percentToPlaceNitro)
        {
            mdl.GetComponent<Module>().EnableNitro();
        }
    }

    /// <summary>
    /// The flag stays set until a module with a fuel pack turns up, so a low-fuel warning is not
    /// lost.
    /// </summary>
    private void PlaceFuelPack()
    {
        if (needToPlaceFuel)
        {
            if (poolUsedModules[poolUsedModules.Count - 1].GetComponent<Module>().EnableFuelPack())
                needToPlaceFuel = false;
        }
    }

    //Evento que se llamará desde el CarController
    //Cuando el coche esté por debajo del 40% de su fuel
    private void PlacingFuelPack()
    {
        // Unsubscribed here so the handler runs once per low-fuel period; it subscribes again when
        // fuel is high.
        SingletonManager.Instance.carController.onLowFuel -= PlacingFuelPack;
        SingletonManager.Instance.carController.onHighFuel += WillNeedToPlaceFuelPack;

        //Activo la bandera de cuando necesite reordenar
        //para poder poner un pack de fuel
        needToPlaceFuel = true;

        PlaceFuelPack();
    }

    private void WillNeedToPlaceFuelPack()
    {
        SingletonManager.Instance.carController.onHighFuel -= WillNeedToPlaceFuelPack;
        SingletonManager.Instance.carController.onLowFuel += PlacingFuelPack;
    }

    /// <summary>
    /// Moves the back vehicle to the next queued back module once it is within 0.3 units of the
    /// current one's end knot.
    /// </summary>
    private void CheckIfBackVehicleChangeIsNeeded()
    {
        //Debemos de comprobar si la física del back vehicle ha llegado al final
        //de su 'loft'
        if (backModules.Count != 0)
        {
            if (backVehicle.transform.localPosition.x >= currentBackModule.GetComponent<BackModule>().FinalKnotPos.x - 0.3f)
            {
                backVehicle.GetComponent<MegaPathFollow>().target = backModules[0].gameObject.GetComponentInChildren<MegaShapeLine>();
                backVehicle.GetComponent<MegaPathFollow>().distance = 0;
                backVehicle.transform.SetParent(backModules[0]);
                currentBackModule = backModules[0];

                backModules.RemoveAt(0);
            }
        }
    }

    private Transform GetBackModuleTransform(Transform transformFront)
    {
        Transform[] childTransforms = transformFront.gameObject.GetComponentsInChildren<Transform>();

        foreach(Transform t in childTransforms)
        {
            //Si la tag del transform encontrado es 'Back'
            if(t.tag == "Back")
            {
                //Se retorna
                return t;
            }
        }

        return null;
    }

    /// <summary>
    /// The module is only switched off if the car is still far enough past it after the wait.
    /// </summary>
    private IEnumerator DisableGameObject(GameObject go)
    {
        yield return new WaitForSeconds(30f);

        if (SingletonManager.Instance.carController.transform.position.x >go.transform.position.x + (go.GetComponent<Collider>().bounds.size.x + 80f))
        {
            go.SetActive(false);
        }
    }
    #endregion
}
