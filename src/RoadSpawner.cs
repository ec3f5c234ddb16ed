/*
 * Builds an endless track of 200-unit road pieces along the z axis ahead of the riders and removes
 * pieces left far behind. Init resets the track, picks a starting road type and places two pieces.
 * From then on, while the game state is GAME, Update spawns one piece each time the leading bike
 * passes _backLimit, after first clearing pieces more than 400 units behind the trailing bike.
 * Before each piece, a cycle method advances _roadType through a table of biomes and two-piece set
 * pieces: it roams freely outside story mode and stays within one family in story mode.
 * PlayerBike, and IARaceBike when RaceMode is on, must be set before Update runs.
 */
using UnityEngine;

public class RoadSpawner : MonoBehaviour {
	bool _collision;

	GameObject _roadParent;

	GameObject _playerBike;
	public GameObject PlayerBike
	{
		set
		{
			this._playerBike = value;
		}
		get
		{
			return this._playerBike;
		}
	}

	GameObject _IARaceBike;
	/// <summary>
	/// Rival bike; it is compared with the player only when RaceMode is true, so it can stay unset
	/// otherwise.
	/// </summary>
	public GameObject IARaceBike
	{
		set
		{
			this._IARaceBike = value;
		}
		get
		{
			return this._IARaceBike;
		}
	}

	/// <summary>
	/// Whichever bike is further along z this frame; spawning follows it.
	/// </summary>
	GameObject _frontBike;

	/// <summary>
	/// Whichever bike is behind this frame; the cleanup distance is measured from it.
	/// </summary>
	GameObject _backBike;

	bool _raceMode;
	public bool RaceMode
	{
		set
		{
			this._raceMode = value;
		}
		get
		{
			return this._raceMode;
		}
	}

	bool _storyMode;

	/// <summary>
	/// _roadCount counts pieces spawned with the current _roadType, and when it equals
	/// _maxRoadCount the next spawn switches type. A type given _maxRoadCount N yields exactly N
	/// pieces, because the switching spawn resets the count to 1 and each later spawn adds one
	/// until it equals N again.
	/// </summary>
	int _roadCount;
	int _maxRoadCount;
	eRoadType _roadType;

	int Secuencia;

	bool _canyonCicle;

	/// <summary>
	/// _frontLimit is the z where the next piece goes; _backLimit always stays 400 below it, since
	/// they start at 0 and -400 and each spawn adds 200 to both.
	/// </summary>
	float _frontLimit;
	float _backLimit;

	EnviromentSoundController _soundController;

	void Start () {
		_collision = false;
	}
	void Update () 
	{
		if (Game.Instance.getGameState () == eGameState.GAME)
		{
			// Both default to the player, and in race mode the rival replaces one of them. A tie
			// in z keeps the player in front and the rival behind.
			_frontBike = _playerBike;
			_backBike = _playerBike;

			if (_raceMode)
			{
				if (_IARaceBike.transform.position.z > _playerBike.transform.position.z)
				{
					_frontBike = _IARaceBike;
				}
				else
				{
					_backBike = _IARaceBike;
				}
			}


			// After Init the limits are 400 and 0, so once the leading bike passes z 0 a piece
			// goes at z 400 and the limits move to 600 and 200. At most one piece is added per
			// frame.
			if (_frontBike.transform.position.z > _backLimit) {
				checkBackRoads();
				spawnRoad();
			}
		}
	}

	void checkBackRoads()
	{
		// A piece's z is the z it was spawned at. With the trailing bike at 650 the cut is 250, so
		// pieces at 0 and 200 are removed.
		foreach (Transform go in _roadParent.transform)
		{
			if (go.position.z < _backBike.transform.position.z - 400f)
			{
				Destroy(go.gameObject);
			}
		}
	}

	void setSound()
	{
		// The first call only caches the controller and plays nothing; later calls play the
		// ambient sound for the current _roadType.
		if (_soundController == null)
		{
			_soundController = SoundManager.Instance.EnviromentSoundController;
		}
		else
		{
			_soundController.playAmbientSound(_roadType);
		}
	}

	///////////////// Spawn Controls
	void spawnRoad()
	{
		// Runs before the cycle step, so the sound uses the type that was current before this
		// piece's type is chosen.
		setSound ();

		// The cycle step runs before the prefab is picked, so it decides the type of the piece
		// placed now.
		if (_storyMode == false) {
			SetRoadTypeCycle ();
		} else {
			SetStoryModeCycle();
		}


		Vector3 spawnPos = new Vector3 (0, 0, _frontLimit);
		GameObject newRoad = PrefabsList.Instance.getRandomRoad (_roadType);
		// Placed at x 0, y 0 with the spawner's own rotation, then parented under Roads so
		// checkBackRoads and Init can find it.
		newRoad = Instantiate (newRoad, spawnPos, gameObject.transform.rotation);

		newRoad.transform.parent = _roadParent.transform;

		_backLimit += 200f;
		_frontLimit += 200f;
	}

	/// <summary>
	/// Free-play transition table. It rolls 0 to 99 (Random.Range excludes its int upper bound)
	/// only when the current run is complete, then sets the next type and run length. Pure biomes
	/// pass through a one-piece joiner such as campo_bosque, which then sets the next biome's
	/// length. A type with no case keeps its type and its last _maxRoadCount.
	/// </summary>
	void SetRoadTypeCycle()
	{
		if (_roadCount == _maxRoadCount)
		{
			int random = Random.Range(0, 100);
			switch (_roadType)
			{
			case eRoadType.campo:
			{
				// random < 33 covers 0 to 32, giving 33, 33 and 34 chances in 100. tokio_bridgeA1
				// is the route from campo into the tokio family.
				if (random < 33)
				{
					_roadType = eRoadType.campo_bosque;
				}
				else if (random < 66)
				{
					_roadType = eRoadType.campo_ciudad;
				}
				else
				{
					_roadType = eRoadType.tokio_bridgeA1;
				}

				_maxRoadCount = 1;
				break;
			}
			case eRoadType.ciudad:
			{
				// <= 35 gives 36, 35 and 29 chances in 100. The last branch leads from ciudad into
				// the canyon family through its tunnel entrance.
				if (random <= 35)
				{
					_roadType = eRoadType.ciudad_campo;
				}
				else if (random <= 70)
				{
					_roadType = eRoadType.ciudad_bosque;
				}
				else
				{
					_roadType = eRoadType.canyon_tunnelA;
				}
				
				_maxRoadCount = 1;
				break;
			}
				
			case eRoadType.bosque:
			{
				if (random < 33)
				{
					_roadType = eRoadType.bosque_campo;
				}
				else if (random < 66)
				{
					_roadType = eRoadType.bosque_ciudad;
				}
				else
				{
					_roadType = eRoadType.tokio_bridgeA1;
				}
				
				_maxRoadCount = 1;
				break;
			}

			case eRoadType.bosque_campo:
			{
				_roadType = eRoadType.campo;
				// Random.Range(8, 20) yields 8 to 19 pieces.
				_maxRoadCount = Random.Range(8, 20);
				break;
			}

			case eRoadType.bosque_ciudad:
			{
				_roadType = eRoadType.ciudad;
				_maxRoadCount = Random.Range(8, 16);
				break;
			}


			case eRoadType.campo_bosque:
			{
				_roadType = eRoadType.bosque;
				_maxRoadCount = Random.Range(8, 20);
				break;
			}
				
			case eRoadType.campo_ciudad:
			{
				_roadType = eRoadType.ciudad;
				_maxRoadCount = Random.Range(8, 16);
				break;
			}

			case eRoadType.ciudad_campo:
			{
				_roadType = eRoadType.campo;
				_maxRoadCount = Random.Range(8, 20);
				break;
			}

			case eRoadType.ciudad_bosque:
			{
				_roadType = eRoadType.bosque;
				_maxRoadCount = Random.Range(8, 20);
				break;
			}




			// An A1 piece is always followed by one A2 piece, so each set piece spans two
			// consecutive prefabs.
			case eRoadType.canyon_bridgeA1:
			{
				_roadType = eRoadType.canyon_bridgeA2;
				
				_maxRoadCount = 1;
				break;
			}

			case eRoadType.canyon_bridgeA2:
			{
				if (random <= 30)
				{
					_roadType = eRoadType.canyon_wallsA1;
					_maxRoadCount = Random.Range(1, 4);
				}
				else
				{
					_roadType = eRoadType.canyon;
					_maxRoadCount = Random.Range(1, 6);	
				}

				break;
			}

			// 0 to 30 goes to the tunnel entrance (31 in 100), 31 to 50 to the bridge (20) and 51
			// to 99 to the walls for 1 or 2 pieces (49).
			case eRoadType.canyon:
			{
				if (random <= 30)
				{
					_roadType = eRoadType.canyon_tunnelA;
					_maxRoadCount = 1;
				}
				else if (random <= 50)
				{
					_roadType = eRoadType.canyon_bridgeA1;
					_maxRoadCount = 1;
				}
				else
				{
					_roadType = eRoadType.canyon_wallsA1;
					_maxRoadCount = Random.Range(1, 3);	
				}
				
				break;
			}




			case eRoadType.canyon_wallsA1:
			{
				_roadType = eRoadType.canyon_wallsA2;
				
				_maxRoadCount = 1;
				break;
			}

			case eRoadType.canyon_wallsA2:
			{
				if (random <= 30)
				{
					_roadType = eRoadType.canyon_asymA1;
					_maxRoadCount = Random.Range(1, 4);
				}
				else if (random <= 60)
				{
					_roadType = eRoadType.canyon_asymB1;
					_maxRoadCount = Random.Range(1, 4);
				}
				else
				{
					_roadType = eRoadType.canyon;
					_maxRoadCount = Random.Range(1, 5);	
				}
				
				break;
			}



			case eRoadType.canyon_asymA1:
			{
				_roadType = eRoadType.canyon_asymA2;
				
				_maxRoadCount = 1;
				break;
			}

			case eRoadType.canyon_asymA2:
			{
				_roadType = eRoadType.canyon_tunnel;
				
				_maxRoadCount = Random.Range(1,3);
				break;
			}

			case eRoadType.canyon_asymB1:
			{
				_roadType = eRoadType.canyon_asymB2;
				
				_maxRoadCount = 1;
				break;
			}

			case eRoadType.canyon_asymB2:
			{
				_roadType = eRoadType.canyon_tunnel;
				
				_maxRoadCount = Random.Range(1,3);
				break;
			}



			case eRoadType.canyon_tunnelA:
			{
				_roadType = eRoadType.canyon_tunnelB;
				
				_maxRoadCount = Random.Range(4,8);
				break;
			}

			case eRoadType.canyon_tunnelB:
			{
				if (random <= 30)
				{
					_roadType = eRoadType.canyon_bridgeA1;
					_maxRoadCount = 1;
				}
				else
				{
					_roadType = eRoadType.canyon;
					_maxRoadCount = Random.Range(1, 6);	
				}
				
				break;
			}

			// The 61 to 80 band is the free-play exit from the canyon family back to ciudad; the
			// story table has no such branch.
			case eRoadType.canyon_tunnel:
			{
				if (random <= 20)
				{
					_roadType = eRoadType.canyon_asymA1;
					_maxRoadCount = Random.Range(1, 4);
				}
				else if (random <= 40)
				{
					_roadType = eRoadType.canyon_asymB1;
					_maxRoadCount = Random.Range(1, 4);
				}
				else if (random <= 60)
				{
					_roadType = eRoadType.canyon_tunnelB;
					_maxRoadCount = Random.Range(4, 8);
				}
				else if (random <= 80)
				{
					_roadType = eRoadType.ciudad;
					_maxRoadCount = Random.Range(8, 16);
				}
				else
				{
					_roadType = eRoadType.canyon;
					_maxRoadCount = Random.Range(1, 5);
				}
				
				break;
			}



			// Below 30 goes to the garden and 30 to 50 to the bridge. Otherwise tokio repeats for
			// 5 to 9 more pieces and rolls again afterwards.
			case eRoadType.tokio:
			{
				if (random < 30)
				{
					_roadType = eRoadType.tokio_garden;
					_maxRoadCount = Random.Range(1, 4);	
				}
				else if (random <= 50)
				{
					_roadType = eRoadType.tokio_bridgeA1;
					_maxRoadCount = 1;	
				}
				else
				{
					_roadType = eRoadType.tokio;
					_maxRoadCount = Random.Range(5, 10);	
				}

				break;
			}
			
			case eRoadType.tokio_bridgeA1:
			{
				_roadType = eRoadType.tokio_bridgeA2;
				
				_maxRoadCount = 1;
				break;
			}

			case eRoadType.tokio_bridgeA2:
			{
				_roadType = eRoadType.tokio;
				
				_maxRoadCount = 1;
				break;
			}

			// The garden leads out of tokio into bosque or campo for 1 to 3 pieces, after which
			// those types choose their own next step.
			case eRoadType.tokio_garden:
			{
				if (random < 25)
				{
					_roadType = eRoadType.bosque;
					_maxRoadCount = Random.Range(1, 4);	
				}
				else if (random <= 50)
				{
					_roadType = eRoadType.campo;
					_maxRoadCount = Random.Range(1, 4);	
				}
				else
				{
					_roadType = eRoadType.tokio;
					_maxRoadCount = Random.Range(5, 10);	
				}
				
				break;
			}

			}

			// Set to 1, not 0, because the piece being spawned now is the first of the new run.
			_roadCount = 1;
		}
		else
		{
			_roadCount++;
		}
	}

	/// <summary>
	/// Story-mode table: every case picks a type from the same family as the current one, so a
	/// story level stays in the environment it started in. campo, ciudad and bosque never change
	/// type and only re-roll a run of 8 to 15 pieces.
	/// </summary>
	void SetStoryModeCycle()
	{
		if (_roadCount == _maxRoadCount)
		{
			int random = Random.Range(0, 100);
			switch (_roadType)
			{
				
			case eRoadType.canyon_bridgeA1:
			{
				_roadType = eRoadType.canyon_bridgeA2;
				
				_maxRoadCount = 1;
				break;
			}
				
			case eRoadType.canyon_bridgeA2:
			{
				if (random <= 30)
				{
					_roadType = eRoadType.canyon_wallsA1;
					_maxRoadCount = Random.Range(1, 4);
				}
				else
				{
					_roadType = eRoadType.canyon;
					_maxRoadCount = Random.Range(1, 6);	
				}
				
				break;
			}
				
			case eRoadType.canyon:
			{
				if (random <= 30)
				{
					_roadType = eRoadType.canyon_tunnelA;
					_maxRoadCount = 1;
				}
				else if (random <= 50)
				{
					_roadType = eRoadType.canyon_bridgeA1;
					_maxRoadCount = 1;
				}
				else
				{
					_roadType = eRoadType.canyon_wallsA1;
					_maxRoadCount = Random.Range(1, 3);	
				}
				
				break;
			}
				
				
				
				
			case eRoadType.canyon_wallsA1:
			{
				_roadType = eRoadType.canyon_wallsA2;
				
				_maxRoadCount = 1;
				break;
			}
				
			case eRoadType.canyon_wallsA2:
			{
				if (random <= 30)
				{
					_roadType = eRoadType.canyon_asymA1;
					_maxRoadCount = Random.Range(1, 4);
				}
				else if (random <= 60)
				{
					_roadType = eRoadType.canyon_asymB1;
					_maxRoadCount = Random.Range(1, 4);
				}
				else
				{
					_roadType = eRoadType.canyon;
					_maxRoadCount = Random.Range(1, 5);	
				}
				
				break;
			}
				
				
				
			case eRoadType.canyon_asymA1:
			{
				_roadType = eRoadType.canyon_asymA2;
				
				_maxRoadCount = 1;
				break;
			}
				
			case eRoadType.canyon_asymA2:
			{
				_roadType = eRoadType.canyon_tunnel;
				
				_maxRoadCount = Random.Range(1,3);
				break;
			}
				
			case eRoadType.canyon_asymB1:
			{
				_roadType = eRoadType.canyon_asymB2;
				
				_maxRoadCount = 1;
				break;
			}
				
			case eRoadType.canyon_asymB2:
			{
				_roadType = eRoadType.canyon_tunnel;
				
				_maxRoadCount = Random.Range(1,3);
				break;
			}

				
				
			case eRoadType.canyon_tunnelA:
			{
				_roadType = eRoadType.canyon_tunnelB;
				
				_maxRoadCount = Random.Range(4,8);
				break;
			}
				
			case eRoadType.canyon_tunnelB:
			{
				if (random <= 30)
				{
					_roadType = eRoadType.canyon_bridgeA1;
					_maxRoadCount = 1;
				}
				else
				{
					_roadType = eRoadType.canyon;
					_maxRoadCount = Random.Range(1, 6);	
				}
				
				break;
			}
				
			// Here the 41 to 70 band goes to tunnelB and the rest back to canyon, with no route
			// out to ciudad.
			case eRoadType.canyon_tunnel:
			{
				if (random <= 20)
				{
					_roadType = eRoadType.canyon_asymA1;
					_maxRoadCount = Random.Range(1, 4);
				}
				else if (random <= 40)
				{
					_roadType = eRoadType.canyon_asymB1;
					_maxRoadCount = Random.Range(1, 4);
				}
				else if (random <= 70)
				{
					_roadType = eRoadType.canyon_tunnelB;
					_maxRoadCount = Random.Range(4, 8);
				}
				else
				{
					_roadType = eRoadType.canyon;
					_maxRoadCount = Random.Range(1, 5);
				}
				
				break;
			}
				
				
				


				
				
			case eRoadType.campo:
			case eRoadType.ciudad:
			case eRoadType.bosque:
			{
				_maxRoadCount = Random.Range(8, 16);
				break;
			}


			case eRoadType.tokio:
			{
				if (random <= 20)
				{
					_roadType = eRoadType.tokio_bridgeA1;
					_maxRoadCount = 1;	
				}
				else if (random <= 40)
				{
					_roadType = eRoadType.tokio_garden;
					_maxRoadCount = Random.Range(1, 5);	
				}
				else
				{
					_roadType = eRoadType.tokio;
					_maxRoadCount = Random.Range(5, 10);	
				}
				
				break;
			}
				
			case eRoadType.tokio_bridgeA1:
			{
				_roadType = eRoadType.tokio_bridgeA2;
				
				_maxRoadCount = 1;
				break;
			}
				
			// After the bridge the run is 5 to 9 pieces here, rather than 1 as in free play.
			case eRoadType.tokio_bridgeA2:
			{
				_roadType = eRoadType.tokio;
				_maxRoadCount = Random.Range(5, 10);		
				break;
			}
				
			case eRoadType.tokio_garden:
			{
				_roadType = eRoadType.tokio;
				_maxRoadCount = Random.Range(5, 10);	
				break;
			}
				
			}
			
			_roadCount = 1;
		}
		else
		{
			_roadCount++;
		}
	}
	///////////////// Init
	public void Init()
	{
		// Clears old pieces, resets limits and counters, chooses the start type and spawns two
		// pieces.
		_storyMode = Configuration.Instance.GameMode.GetStoryMode ();

		_canyonCicle = false;

		// The Roads parent is created once and reused; later calls only destroy its children.
		if (_roadParent == null) {
						_roadParent = new GameObject ("Roads");
				} else {
						foreach (Transform go in _roadParent.transform) {
								Destroy (go.gameObject);
						}
				}

		_frontLimit = 0f;
		_backLimit = -400;
		_roadCount = 0;
		// Starting the count at 0 with a maximum of 2 makes the two pieces spawned below use the
		// start type; the third spawn, from Update, switches type.
		_maxRoadCount = 2;

		if (_storyMode) {
			// Story mode takes the start type from the current story level. Free play picks one of
			// five biomes with equal chance, since Random.Range(0, 5) yields 0 to 4.
			_roadType = Main.Instance.StoryMode.GetStoryLevel().RoadType;
		} else {
			int random = Random.Range (0, 5);
			switch (random) {
			case 0:
					_roadType = eRoadType.bosque;		
					break;
			case 1:
					_roadType = eRoadType.campo;		
					break;
			case 2:
					_roadType = eRoadType.ciudad;		
					break;
			case 3:
					_roadType = eRoadType.canyon;		
					break;
			case 4:
					_roadType = eRoadType.tokio;		
					break;
			
			default:
				_roadType = eRoadType.tokio;		
				break;
			}	
		}

		// Pieces at z 0 and 200 leave the limits at 400 and 0, ready for Update.
		spawnRoad ();
		spawnRoad ();
	}
}
