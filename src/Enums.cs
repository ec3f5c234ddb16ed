// Enums the first-commit files name and cast to. Values follow the code's loops and casts: eBike
// reaches 18 values (0..17) and eDriver 32, though only 16 bikes carry a name in the code.

public enum eBike
{
	Vespa, YamahaXmax, HusqvarnaNuda, KawasakiVn900, HondaXR650L, HarleyChopper, YamahaXv750, DucatiM1200,
	HondaVt750, BmwR1200, KTMDakar, YamahaR1, YamahaYZR, DucatiPanigale1199, LotusC01, Confederate
}

public enum eDriver
{
	DriverMale1, DriverMale2, DriverMale3, DriverMale4, DriverMale5, DriverMale6, DriverMale7, DriverMale8,
	DriverMale9, DriverMale10, DriverMale11, DriverMale12, DriverMale13, DriverMale14, DriverMale15, DriverMale16,
	DriverFemale1, DriverFemale2, DriverFemale3, DriverFemale4, DriverFemale5, DriverFemale6, DriverFemale7, DriverFemale8,
	DriverFemale9, DriverFemale10, DriverFemale11, DriverFemale12, DriverFemale13, DriverFemale14, DriverFemale15, DriverFemale16
}

// The numbers are the key slots Configuration's save blob uses ("C{bike}_{slot}").
public enum eAccesory { Speed = 0, Handling = 1, Brake = 2, Paint = 3, Nitro = 4 }

public enum eCamara { CamaraFirstPerson, CamaraNear, CamaraFar }

// The control choice saves Tilt and the joystick reads the tilting touch-screen mode as TouchScreen: one mode.
public enum eControls { TouchScreen, Buttons, Tilt = TouchScreen }

public enum eStoryLevelState { disabled, available, finished }

public enum eBikeCategory { initial, bronze, silver, gold }

// Traffic car types: the code names none and casts 0..15 (IACarSpawner); each traffic prefab sets its own.
public enum eIAcar
{
	Sedan, Hatchback, Coupe, Wagon, Suv, Pickup, Van, Minivan, Taxi, Police, Ambulance, Bus, Truck, Tanker, Jeep, Sport
}

public enum eRoadType
{
	canyon, tokio, campo, ciudad, bosque, tokio_bridgeA1, tokio_bridgeA2, tokio_garden, canyon_wallsA1, canyon_wallsA2,
	canyon_tunnel, canyon_tunnelA, canyon_tunnelB, canyon_bridgeA1, canyon_bridgeA2, canyon_asymA1, canyon_asymA2,
	canyon_asymB1, canyon_asymB2, ciudad_campo, ciudad_bosque, campo_ciudad, campo_bosque, bosque_ciudad, bosque_campo
}

// The running race goes by four names in the callers; they are one state.
public enum eGameState { menu, countdown, play, pause, end, showrevive, playing = play, GAME = play, Running = play }

public enum eWeather { cleared, storm, fog, snow, rain }

public enum eCurrency { coin1, IapCash }

public enum eScenes { SceneMenu, SceneInGame }

public enum GameMessageType { checkpoint, initIngame, finishStoryLevel, winrace, winnightrace, drunkdriverspawn, changecamera, shiftGear, endIngame }
