/*
 * Owns the AI car instances: Init creates one instance per requested type under a parent object,
 * plus one drunk driver, and binds each to the player. The drunk driver is created only on the
 * first Init and kept through later ones. A car counts as handed out while its controller reports
 * active. getIACar returns the next inactive car in round-robin order, and getIACar(type) returns
 * the first inactive car of that type.
 */
using UnityEngine;


public class IACarsPool {
    // Objeto padre de todos los autos
    private GameObject _IACarPool;
    // Lista de Autos
    private GameObject[] _iacarList;
    //Objeto único de los rompetodo
    private GameObject _iacarDrunkDriver;
    
	// Cantidad de autos del pool.
	private int CantAutos;
	// Última posición
	private int _lastIndex;

    /// <summary>
    /// Replacing the array here does not update the count or cursor that getIACar uses.
    /// </summary>
    public GameObject[] IacarList
    {
        get
        {
            return _iacarList;
        }

        set
        {
            _iacarList = value;
        }
    }

    //Recibe la lista de autos que se 
    public void Init(GameObject pool, CarController playercar, eIAcar[] list)
    {
        // The cursor goes back to 0 because the list is being replaced.
        _lastIndex = 0;

        _IACarPool = pool;        

        _iacarList = new GameObject[list.Length];
        CantAutos = list.Length;

        for(int i = 0; i < list.Length; i++)
        {
            _iacarList[i] = GameObject.Instantiate(PrefabsList.Instance.getIACar(list[i]), new Vector3(0, 0, 0), new Quaternion(0,0,0,0));
            _iacarList[i].transform.parent = _IACarPool.transform;
        }

        // The drunk driver is created and parented only once.
        if(_iacarDrunkDriver == null)
        {
            _iacarDrunkDriver = GameObject.Instantiate(PrefabsList.Instance.DrunkDriver, new Vector3(0, 0, 0), new Quaternion(0, 0, 0, 0));
            _iacarDrunkDriver.transform.parent = _IACarPool.transform;
        }

        // Controllers are initialised only after all cars exist.
        for(int i = 0; i < _iacarList.Length; ++i)
        {
            _iacarList[i].GetComponent<IACarController>().Init(playercar.gameObject);
        }
        _iacarDrunkDriver.GetComponent<IACarController>().Init(playercar.gameObject);
    }

    /// <summary>
    /// Rebinds every car and the drunk driver to a new player; Init must have run first.
    /// </summary>
    public void SetPlayer(CarController player)
    {
        for (int i = 0; i < _iacarList.Length; ++i)
        {
            _iacarList[i].GetComponent<IACarController>().SetPlayer(player.gameObject);
        }
        _iacarDrunkDriver.GetComponent<IACarController>().SetPlayer(player.gameObject);
    }

	//Busco un auto disponible y lo retorno
    public GameObject getIACar()
    {
        // Scans from the cursor to the end and moves the cursor past each car it checks, so the
        // next call starts after the returned car. If the first pass finds nothing, one recursive
        // pass restarts from 0 with wrapped set, and that pass returns null if it also fails. For
        // example, with 5 cars, the cursor at 3 and cars 3 and 4 active, the cursor reaches 5 and
        // the search restarts at 0. An empty pool returns null at once.
        bool wrapped = false;
        if (_lastIndex == CantAutos)
        {
            _lastIndex = 0;
            wrapped = true;
        }

        for (int i = _lastIndex; i < CantAutos; i++)
        {
            _lastIndex++;
            if (!_iacarList[i].GetComponent<IACarController>().getIsActive())
            {
                return _iacarList[i];
            }
        }

        if (wrapped)
            return null;

        return getIACar();
    }

	//Busco un auto disponible y lo retorno, steam version
	public GameObject getIACar(eIAcar type)
	{
		// A linear search from index 0, so it ignores and leaves unchanged the round-robin cursor.
		for(int i=0; i<_iacarList.Length; i++)
		{
			IACarController control = _iacarList[i].GetComponent<IACarController> ();
			if (!control.getIsActive () && control.Type == type)
			{
				return control.gameObject;
			}
		}

		return null;
	}

    public GameObject getDrunkDriver()
    {
        return _iacarDrunkDriver;
    }
}
