// The start's prefabs (the project's prefab and Resources assets): bikes, traffic, rivals, checkpoint, tutorial, garage list items and blank placeholders.
using System.Collections.Generic;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
	/// <summary>
	/// Builds the start's runtime prefabs in code and registers most of them under Resources paths,
	/// all from one RegisterAll pass. Each bike from Content.Bikes yields two prefabs that share
	/// the BikeModel hierarchy: a racing one with physics and CarMotor, and a display one without
	/// them. Traffic cars and rivals both go through Motor, which lays out the collider, lights,
	/// probe points and wheels that AIMotorController is handed. Racing bikes, traffic cars, the
	/// checkpoint and the two list items are not registered by path but kept in the static fields,
	/// which stay null until RegisterAll has run. MoveSpeed reads BikeMass and BikeDrag, so it
	/// stays in step with the physics those constants give the racing body.
	/// </summary>
	public static class Prefabs
	{
		// Racing body: heavy enough that CarMotor's steering and lane-keeping forces stay smooth.
		const float BikeMass = 500f;
		/// <summary>
		/// Together with BikeMass this sets MoveSpeed's push per unit of velocity, so changing
		/// either one rescales every bike's moveSpeed.
		/// </summary>
		const float BikeDrag = 0.5f;

		/// <summary>
		/// Same length and order as the Content.Bikes list, so index i in either array belongs to
		/// bikes[i].
		/// </summary>
		public static GameObject[] RacingBikes;
		/// <summary>
		/// Each entry is also registered as "Cars/&lt;bike name&gt;"; the racing counterpart with
		/// the same name is reachable only through RacingBikes.
		/// </summary>
		public static GameObject[] GarageBikes;
		public static GameObject[] TrafficCars;
		public static GameObject CheckPoint;
		public static GameObject TaskItem;
		public static GameObject AchievementItem;

		public static void RegisterAll()
		{
			List<CarData> bikes = Content.Bikes();
			RacingBikes = new GameObject[bikes.Count];
			GarageBikes = new GameObject[bikes.Count];
			for (int i = 0; i < bikes.Count; i++)
			{
				RacingBikes[i] = RacingBike(bikes[i]);
				GarageBikes[i] = GarageBike(bikes[i]);
				Resources.Register("Cars/" + bikes[i].name, GarageBikes[i]);
				Resources.Register("MotoIcon/" + bikes[i].name, new Sprite { name = bikes[i].name });
			}
			// Each tire name gets its own freshly built "model" prefab at "Tires/<name>/model".
			foreach (string tire in StudioScene.Tires) Resources.Register("Tires/" + tire + "/model", Tire());

			// Assigned before the controller prefab below, so its setup lambda reads a filled
			// array; the truck is wider and longer (half sizes 1.2 by 4 against 1 by 2.2).
			TrafficCars = new[] { TrafficCar("TrafficCar", 1f, 2.2f), TrafficCar("TrafficTruck", 1.2f, 4f) };
			Resources.Register("General/TrafficControllerLow", EngineLoop.Prefab("TrafficControllerLow", root =>
			{
				TrafficController tc = root.AddComponent<TrafficController>();
				tc.trafficPrefabs = TrafficCars;
				tc.enabled = false;
			}));

			// One rival prefab per carType the chapters name; police when a chapter uses it as police.
			Dictionary<string, bool> rivals = new Dictionary<string, bool>();
			// The bool becomes true once any chapter uses the carType as police and then stays
			// true. For example, Normal then Police gives false then true, and Police then Normal
			// keeps true. Chapters with a null aiPlayerList and entries with an empty carType are
			// skipped, and each distinct carType yields one prefab.
			foreach (SectionConfig section in Content.Chapters().sectionList)
				foreach (CustomPass chapter in section.chapterList)
					if (chapter.aiPlayerList != null)
						foreach (AIPlayerInfo ai in chapter.aiPlayerList)
							if (!string.IsNullOrEmpty(ai.carType))
								rivals[ai.carType] = (rivals.ContainsKey(ai.carType) && rivals[ai.carType]) || ai.aiType == AiType.Police;
			// Registration is keyed by path, so the dictionary's enumeration order does not
			// matter.
			foreach (KeyValuePair<string, bool> r in rivals)
				Resources.Register("AISon/" + r.Key, Rival(r.Key, r.Value));

			CheckPoint = EngineLoop.Prefab("CheckPoint", root =>
			{
				Transform gate = Build.Obj("Gate", root.transform).transform;
				Build.Obj("Finish", gate, false);
				Build.Obj("CheckPoint", gate, false);
			});

			Resources.Register("UI/Tutorial", Tutorial());
			// Inside this class the static field TaskItem hides the TaskItem type, so global:: is
			// needed to name the component; the same holds for AchievementItem.
			TaskItem = ListItem<global::TaskItem>("TaskItem", (item, get) =>
			{
				// A persistent listener is serialized into the button's onClick, so the prefab
				// keeps the wiring when it is instantiated. UnityEventTools belongs to the
				// UnityEditor namespace.
				UnityEventTools.AddPersistentListener(get.onClick, item.OnGetRewarduttonClick);
				return item;
			});
			AchievementItem = ListItem<global::AchievementItem>("AchievementItem", (item, get) =>
			{
				UnityEventTools.AddPersistentListener(get.onClick, item.OnGetRewardButtonClick);
				return item;
			});

			// Every value of Season is combined with the three climates, giving paths such as
			// "cubemap/<season>_rain", each with its own empty Cubemap.
			foreach (Season season in System.Enum.GetValues(typeof(Season)))
				foreach (string climate in new[] { "sun", "rain", "snow" })
					Resources.Register("cubemap/" + season + "_" + climate, new Cubemap { name = season + "_" + climate });
		}

		// The rider's bike as raced: CarMotor reads the "Moto0/..." paths and the fields below.
		static GameObject RacingBike(CarData data)
		{
			return EngineLoop.Prefab(data.name, root =>
			{
				// Tagged "Player", unlike traffic ("AICar") and rivals ("AIUser" or "Police").
				root.tag = "Player";
				Rigidbody body = root.AddComponent<Rigidbody>();
				body.mass = BikeMass;
				body.drag = BikeDrag;
				BoxCollider box = root.AddComponent<BoxCollider>();
				box.center = new Vector3(0f, 0.75f, 0f);
				box.size = new Vector3(0.8f, 1.5f, 2.2f);
				// Sits at 0.4, below the collider's 0.75 centre, and is passed to CarMotor as COM.
				Transform com = Build.Obj("COM", root.transform).transform;
				com.localPosition = new Vector3(0f, 0.4f, 0f);

				// Cam, the spark anchors and everything below hang under Moto0, the transform
				// BikeModel returns.
				Transform moto = BikeModel(root.transform);
				Transform cam = Build.Obj("Cam", moto).transform;
				Transform cameraParent = Build.Obj("CameraParent", cam).transform;
				cameraParent.localPosition = new Vector3(0f, 1.8f, -4f);
				Transform cameraPos = Build.Obj("CameraPos", cameraParent).transform;
				cameraPos.localEulerAngles = new Vector3(10f, 0f, 0f);
				// Relies on BikeModel naming its child "Body"; if that name changes, carBody,
				// LeftHand and Gear all lose their parent.
				Transform bodyT = moto.Find("Body");
				Animation leftHand = Build.Obj("LeftHand", bodyT).AddComponent<Animation>();
				TextMesh gear = Build.Obj("Gear", bodyT).AddComponent<TextMesh>();
				Transform sparkLeft = Build.Obj("SparkLeft", moto).transform;
				sparkLeft.localPosition = new Vector3(-0.4f, 0.3f, 0f);
				Transform sparkRight = Build.Obj("SparkRight", moto).transform;
				sparkRight.localPosition = new Vector3(0.4f, 0.3f, 0f);

				GameObject shield = Build.Obj("Shield", root.transform, false);
				Animator shieldAnima = shield.AddComponent<Animator>();
				GameObject speedParticle = Build.Obj("SpeedParticle", root.transform, false);
				speedParticle.AddComponent<ParticleSystem>();

				CarMotor motor = root.AddComponent<CarMotor>();
				motor.COM = com;
				motor.carBody = bodyT;
				motor.moveSpeed = MoveSpeed(data.maxSpeed, data.acceleration);
				motor.motoLeanCurve = AnimationCurve.Linear(0f, 0.1f, 1f, 0.3f);
				motor.cameraLeanCurve = AnimationCurve.Linear(0f, 0f, 1f, 0.05f);
				// The peak steer scales with BikeMass: 40 * 500 / 103200 ≈ 0.194 at input 1.
				motor.steerCurve = AnimationCurve.Linear(0f, 0f, 1f, 40f * BikeMass / 103200f);
				motor.accelCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
				motor.motoHeadSteerCurve = AnimationCurve.Linear(0f, 0f, 1f, 1f);
				motor.spark = Build.Obj("Spark", root.transform, false);
				motor.sparkLeft = sparkLeft;
				motor.sparkRight = sparkRight;
				motor.GearList = new List<CarMotor.GearInfo>();
				// Five gears: Level 1 to 5 with Speed 40, 80, 120, 160 and 200.
				for (int g = 1; g <= 5; g++)
					motor.GearList.Add(new CarMotor.GearInfo { Level = g, Speed = 40 * g });
				motor.leftHandAnima = leftHand;
				motor.gearTM = gear;
				motor.shieldAnima = shieldAnima;
				motor.shieldGO = shield;
				motor.shieldBrokenGO = Build.Obj("ShieldBroken", root.transform, false);
				motor.pushEffect = Build.Obj("PushEffect", root.transform, false);
				motor.pushEffectLow = Build.Obj("PushEffectLow", root.transform, false);
				motor.speedParticle = speedParticle;

				CarController car = root.AddComponent<CarController>();
				car.carData = data;
				// Each call makes a new material named "<bike name>_paint", so the racing and
				// garage prefabs of one bike do not share paint.
				car.materialList = new List<Material> { new Material { name = data.name + "_paint" } };
			});
		}

		// Speed: CarMotor pushes with (moveSpeed + speedFactor * acceleration / 30) per step and stops raising
		// speedFactor at 6.5 * moveSpeed; moveSpeed is set so that full gas settles at this top speed.
		// The race scene sets it from the bike's upgraded stats (GameScene).
		public static float MoveSpeed(float maxSpeed, float acceleration)
		{
			// With a fixedDeltaTime of 0.02 this is 500 * 0.5 / 0.2 = 1250.
			float pushPerVelocity = BikeMass * BikeDrag / (10f * Time.fixedDeltaTime);
			// Worked example: maxSpeed 100 and acceleration 30 give 1250 * 100 * 0.5 / (1 + 6.5 *
			// 1) ≈ 8333. An acceleration below 3, including zero or a negative value, counts as a
			// ratio of 0.1, so the divisor is never below 1.65.
			return pushPerVelocity * maxSpeed * 0.5f / (1f + 6.5f * Mathf.Max(acceleration / 30f, 0.1f));
		}

		// The same bike for display (garage, studio): no CarMotor, no body.
		static GameObject GarageBike(CarData data)
		{
			return EngineLoop.Prefab(data.name, root =>
			{
				// The returned Moto0 is not needed here, because no camera, spark or motor parts
				// are attached.
				BikeModel(root.transform);
				CarController car = root.AddComponent<CarController>();
				car.carData = data;
				car.materialList = new List<Material> { new Material { name = data.name + "_paint" } };
				// The root's renderer shows the paint (DecalTester puts its decal on this material).
				root.AddComponent<MeshRenderer>().sharedMaterial = car.materialList[0];
			});
		}

		/// <summary>
		/// Builds Moto0 with Body, Headstock and Rider under it, plus two wheels 1.5 apart at
		/// height 0.33. Both bike prefabs share this layout, and other lookups depend on the names.
		/// </summary>
		static Transform BikeModel(Transform root)
		{
			Transform moto = Build.Obj("Moto0", root).transform;
			Transform body = Build.Obj("Body", moto).transform;
			Transform head = Build.Obj("Headstock", body).transform;
			head.localPosition = new Vector3(0f, 0.9f, 0.7f);
			Build.Obj("Rider", body);
			Transform front = Build.Obj("WheelFront", moto).transform;
			front.localPosition = new Vector3(0f, 0.33f, 0.75f);
			Transform rear = Build.Obj("WheelRear", moto).transform;
			rear.localPosition = new Vector3(0f, 0.33f, -0.75f);
			return moto;
		}

		/// <summary>
		/// Each call builds a new prefab named "model" with Tire and Rim children.
		/// </summary>
		static GameObject Tire()
		{
			return EngineLoop.Prefab("model", root =>
			{
				Build.Obj("Tire", root.transform);
				Build.Obj("Rim", root.transform);
			});
		}

		// A traffic car: AIController + AIMotorController, pooled by TrafficController.
		static GameObject TrafficCar(string name, float halfWidth, float halfLength)
		{
			return EngineLoop.Prefab(name, root =>
			{
				root.tag = "AICar";
				// NameToLayer returns -1 when the project has no layer of that name, so the
				// "TrafficCar" layer must exist.
				root.layer = LayerMask.NameToLayer("TrafficCar");
				AIMotorController motor = Motor(root, halfWidth, halfLength);
				motor.baseSpeed = 20f;
				// The shadow goes on the inner Body that Motor nests inside the outer one.
				Transform shadow = Build.Obj("shadow", motor.body.Find("Body")).transform;
				AIController ai = root.AddComponent<AIController>();
				ai.aiMotor = motor;
				ai.halfLength = halfLength;
				ai.halfWidth = halfWidth;
				ai.shadowTransform = shadow;
				ai.lightProbeAnchor = Build.Obj("LightProbeAnchor", root.transform).transform;
				// AIController receives the same light objects that Motor placed, with the
				// blinkers at the front corners and the stop lights at the rear.
				ai.blinkerLeft = motor.changLaneLeftLight;
				ai.blinkerRight = motor.changLaneRightLight;
				ai.stopsLeft = motor.stopLeftLight;
				ai.stopsRight = motor.stopRightLight;
				ai.tyreList = motor.tyreList;
				ai.renderers = new MeshRenderer[0];
			});
		}

		// A rival rider "AISon/<carType>" (chase, elimination, follow) or a police car.
		static GameObject Rival(string carType, bool police)
		{
			return EngineLoop.Prefab(carType, root =>
			{
				root.tag = police ? "Police" : "AIUser";
				root.layer = LayerMask.NameToLayer("AIUser");
				// A rival rider gets half sizes 0.4 by 1.1, which is the same 0.8 by 2.2 footprint
				// as the racing bike's box. A police car gets 1 by 2.4.
				AIMotorController motor = Motor(root, police ? 1f : 0.4f, police ? 2.4f : 1.1f);
				motor.type = police ? AiType.Police : AiType.Normal;
				motor.carName = carType;
				motor.baseSpeed = 30f;
				// Rivals keep the speed their chapter gives them (Init, SetBaseSpeed), not traffic's lane speeds.
				motor.needArrangeSpeedWithPlayer = false;
				ShowIcon icon = root.AddComponent<ShowIcon>();
				// The icon floats 2.5 above the root, with the rank TextMesh as its child.
				icon.icon = Build.Obj("Icon", root.transform, false);
				icon.icon.transform.localPosition = new Vector3(0f, 2.5f, 0f);
				icon.rankText = Build.Obj("Rank", icon.icon.transform).AddComponent<TextMesh>();
			});
		}

		// The parts AIMotorController reads: body, turn pivots, lights with flares, probe points, wheels, curves.
		static AIMotorController Motor(GameObject root, float halfWidth, float halfLength)
		{
			// The box is 1.5 tall and centred at 0.75, so its bottom sits at the root's origin;
			// width and length are twice the half sizes.
			BoxCollider box = root.AddComponent<BoxCollider>();
			box.center = new Vector3(0f, 0.75f, 0f);
			box.size = new Vector3(halfWidth * 2f, 1.5f, halfLength * 2f);
			AIMotorController m = root.AddComponent<AIMotorController>();
			Transform t = root.transform;
			m.body = Build.Obj("Body", t).transform;
			// This inner "Body" is what TrafficCar finds through motor.body.Find("Body").
			Build.Obj("Body", m.body);
			// The turn pivots sit at the rear end (-halfLength) and the front end (+halfLength) of
			// the collider.
			m.turnCOM = Build.Obj("TurnCOM", t).transform;
			m.turnCOM.localPosition = new Vector3(0f, 0f, -halfLength);
			m.turnResumeCOM = Build.Obj("TurnResumeCOM", t).transform;
			m.turnResumeCOM.localPosition = new Vector3(0f, 0f, halfLength);
			m.changLaneLeftLight = Light("BlinkerLeft", t, new Vector3(-halfWidth, 0.8f, halfLength));
			m.changLaneRightLight = Light("BlinkerRight", t, new Vector3(halfWidth, 0.8f, halfLength));
			m.stopLeftLight = Light("StopLeft", t, new Vector3(-halfWidth, 0.8f, -halfLength));
			m.stopRightLight = Light("StopRight", t, new Vector3(halfWidth, 0.8f, -halfLength));

			// Every probe point lies 0.1 outside the collider face it faces, at height 0.8.
			m.pointParent = Build.Obj("Points", t).transform;
			m.frontRayPointList = new List<Transform> { Point("Front", m.pointParent, new Vector3(0f, 0.8f, halfLength + 0.1f), 0f) };
			m.frontTransversePointList = new List<Transform>
			{
				Point("FrontTransverseLeft", m.pointParent, new Vector3(halfWidth, 0.8f, halfLength + 0.1f), 0f),
				Point("FrontTransverseRight", m.pointParent, new Vector3(-halfWidth, 0.8f, halfLength + 0.1f), 0f)
			};
			m.leftRayPointList = new List<Transform>
			{
				Point("LeftFront", m.pointParent, new Vector3(-halfWidth - 0.1f, 0.8f, halfLength), 0f),
				Point("LeftBack", m.pointParent, new Vector3(-halfWidth - 0.1f, 0.8f, -halfLength), 0f)
			};
			m.rightRayPointList = new List<Transform>
			{
				Point("RightFront", m.pointParent, new Vector3(halfWidth + 0.1f, 0.8f, halfLength), 0f),
				Point("RightBack", m.pointParent, new Vector3(halfWidth + 0.1f, 0.8f, -halfLength), 0f)
			};
			// The back point alone is turned 180 degrees so that its forward axis points along -z;
			// all the others keep yaw 0.
			m.backRayPointList = new List<Transform> { Point("Back", m.pointParent, new Vector3(0f, 0.8f, -halfLength - 0.1f), 180f) };

			m.tyreList = new List<Transform>();
			// Two wheels at plus and minus 0.7 of the half length; for example, a traffic car's
			// 2.2 puts them at ±1.54.
			foreach (float z in new[] { halfLength * 0.7f, -halfLength * 0.7f })
			{
				Transform wheel = Build.Obj("Wheel", m.body).transform;
				wheel.localPosition = new Vector3(0f, 0.35f, z);
				m.tyreList.Add(wheel);
			}
			m.decayDistance = AnimationCurve.Linear(0f, 1f, 1f, 0f);
			// Both turn curves are flat at 1 from 0 to 30, so they leave speed unscaled over that
			// range.
			m.turnSpeedCurve = AnimationCurve.Linear(0f, 1f, 30f, 1f);
			m.turnResumeSpeedCurve = AnimationCurve.Linear(0f, 1f, 30f, 1f);
			m.switchSpeedCurve = AnimationCurve.Linear(0f, 1f, 1f, 1f);
			m.maxDistance_flare = 100f;
			m.halfLength = halfLength;
			m.turnResumeSpeed = 6f;
			m.checkLayer = LayerMask.GetMask("Default", "TrafficCar", "AIUser");
			return m;
		}

		/// <summary>
		/// Returns the light's GameObject with a LensFlare added; Motor places four of these per
		/// vehicle.
		/// </summary>
		static GameObject Light(string name, Transform parent, Vector3 position)
		{
			GameObject go = Build.Obj(name, parent, false);
			go.transform.localPosition = position;
			go.AddComponent<LensFlare>();
			return go;
		}

		/// <summary>
		/// Only yaw is applied; pitch and roll stay zero.
		/// </summary>
		static Transform Point(string name, Transform parent, Vector3 position, float yaw)
		{
			Transform t = Build.Obj(name, parent).transform;
			t.localPosition = position;
			t.localEulerAngles = new Vector3(0f, yaw, 0f);
			return t;
		}

		// "UI/Tutorial": the controls, high-speed and slow-motion lessons; buttons wired to the prefab's own controller.
		static GameObject Tutorial()
		{
			return EngineLoop.Prefab("Tutorial", root =>
			{
				// A RectTransform is added before the Canvas, so the root starts out as a UI
				// transform.
				root.AddComponent<RectTransform>();
				root.AddComponent<Canvas>();
				TutorialController tc = root.AddComponent<TutorialController>();
				Transform t = root.transform;
				tc.controlsGO = Build.Ui("Controls", t, false);
				Transform controls = tc.controlsGO.transform;
				tc.bgGO = Build.Ui("Bg", controls);
				tc.gasBGGO = Build.Ui("GasBg", controls);
				tc.gasLabel = Build.Text("GasLabel", controls, "GAS");
				tc.gasLabelGO = tc.gasLabel.gameObject;
				tc.brakeBGGO = Build.Ui("BrakeBg", controls, false);
				tc.brakeLabel = Build.Text("BrakeLabel", controls, "BRAKE");
				tc.brakeLabelGO = tc.brakeLabel.gameObject;
				tc.descriptionLabel = Build.Text("Description", controls);
				tc.carIconGO = Build.Ui("CarIcon", controls, false);
				// The NEXT button is built already wired to tc.buttonClicked, so tc must exist
				// before this line.
				tc.buttonGO = Build.Button("NextBtn", controls, tc.buttonClicked, false).gameObject;
				Build.Text("Text", tc.buttonGO.transform, "NEXT");

				tc.highSpeedGO = Build.Ui("HighSpeed", t, false);
				Build.Text("Description", tc.highSpeedGO.transform, "HOLD THE SPEED ABOVE 80 FOR MORE POINTS");
				Build.Text("Text", Build.Button("OkBtn", tc.highSpeedGO.transform, tc.highSpeedButtonClicked).transform, "OK");

				tc.slowMotionGO = Build.Ui("SlowMotion", t, false);
				Build.Text("Description", tc.slowMotionGO.transform, "TAP SLOW MOTION TO SLOW DOWN TIME");
				Build.Text("Text", Build.Button("OkBtn", tc.slowMotionGO.transform, tc.slowMotionButtonClicked).transform, "OK");
			});
		}

		// A garage list item (task or achievement): texts, price, count and the three reward buttons.
		static GameObject ListItem<T>(string name, System.Func<T, Button, T> wire) where T : MonoBehaviour
		{
			return EngineLoop.Prefab(name, root =>
			{
				root.AddComponent<RectTransform>();
				Transform t = root.transform;
				Text nameText = Build.Text("Name", t);
				Text description = Build.Text("Description", t);
				GameObject price = Build.Ui("Price", t);
				Text coins = Build.Text("Coins", price.transform);
				Text diamonds = Build.Text("Diamonds", price.transform);
				Text count = Build.Text("Count", t);
				Button get = Build.Button("GetBtn", t, null, false);
				Build.Text("Text", get.transform, "CLAIM");
				GameObject cantGet = Build.Ui("CantGetBtn", t, false);
				Build.Text("Text", cantGet.transform, "IN PROGRESS");
				Button got = Build.Button("GotBtn", t, null, false);
				Build.Text("Text", got.transform, "CLAIMED");

				T item = root.AddComponent<T>();
				// Pattern matching sets the same nine fields on whichever of the two types T is;
				// any other T gets a bare component with nothing assigned.
				if (item is global::TaskItem task)
				{
					task.nameText = nameText; task.descriptionText = description; task.priceParent = price;
					task.rewardCoinsText = coins; task.rewardDiamondText = diamonds; task.completeCountText = count;
					task.getRewardButton = get; task.cantGetRewardButton = cantGet; task.gotRewardButton = got;
				}
				else if (item is global::AchievementItem achievement)
				{
					achievement.nameText = nameText; achievement.descriptionText = description; achievement.priceParent = price;
					achievement.rewardCoinsText = coins; achievement.rewardDiamondText = diamonds; achievement.completeCountText = count;
					achievement.getRewardButton = get; achievement.cantGetRewardButton = cantGet; achievement.gotRewardButton = got;
				}
				// The value wire returns is discarded; only its side effect on the button is used.
				wire(item, get);
			});
		}
	}
}
