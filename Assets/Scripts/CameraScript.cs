/*
 * Drives the main camera rig and a background gradient drawn by a second orthographic camera.
 * Start reads the level index, picks that level's colors, builds the gradient camera and its strip
 * mesh, then finds the player and motor objects. Each Update decays the shake, moves the root
 * transform between a top-down view (on false) and a chase view (on true), and finally calls
 * GradientUpdate. GradientUpdate eases the static colors tc, cc and bc toward their targets and
 * writes them into the mesh and shader globals. CarScript writes several of these statics
 * (shakeMgt, zAngle, tc, bc, on) to trigger effects.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class CameraScript : MonoBehaviour {
	public Camera cam;

	public Color[] topColors;
	public Color[] centerColors;

	Color tColor, cColor;
	/// <summary>
	/// The only layer the gradient camera renders; the main camera's culling mask excludes it.
	/// </summary>
	int gradientLayer = 7;
	Camera gradientCam;
	Mesh mesh;
	GameObject gradientPlane;
	Material mat;
	Transform gc_t;
	Transform t;
	Transform timer;

	Color sc;
	/// <summary>
	/// Top band color of the gradient; CarScript overwrites it directly for flashes, and
	/// GradientUpdate eases it back.
	/// </summary>
	[NonSerialized] public static Color tc;
	Color cc;
	[NonSerialized] public static Color bc;
	/// <summary>
	/// Target that bc eases toward: blue while aiming at a rocket or while blocked, otherwise
	/// black.
	/// </summary>
	[NonSerialized] public static Color bColor = Color.black;
	/// <summary>
	/// True selects the chase view; the O key toggles it while alive, and Ending and
	/// CarScript.Death clear it.
	/// </summary>
	[NonSerialized] public static bool on;

	Transform motor;
	[NonSerialized] public static Transform player;
	[NonSerialized] public static Transform target;

	/// <summary>
	/// Shake amplitude in degrees; Update decays it toward a floor of 0.2 rather than zero.
	/// </summary>
	[NonSerialized] public static float shakeMgt;
	Vector3 shake;
	float yAngle;
	[NonSerialized] public static float zAngle;
	bool skyline;

	Vector3 newPos;
	int layerMask;
	RaycastHit hit;
	float x;
	Transform root;
	int sWidth, sHeight;
	int index;

	public Material material, gradient_material;
	int sZ;
	float shakeZ;
	int shakeZInt;
	float sin;
	float ySin;

	Quaternion rotation;
	bool end;

	public virtual void Start () {
		t = transform;
		// Used to index topColors and centerColors, so both arrays need an entry for every level
		// index.
		index = TitleScript.levelIndex;
		tColor = topColors[index];
		cColor = centerColors[index];
		sWidth = Screen.width;
		sHeight = Screen.height;
		GradientStart();

		player = GameObject.Find("Player").transform;
		motor = GameObject.Find("Motor").transform;
		root = t.root;
		newPos = new Vector3(0, 60, 10);
		x = motor.position.x;
		layerMask = 2048;
	}
	public virtual void Update() {
		// Decay rate uses integer division, so index 3 decays at 5 + 1 = 6 per unscaled second;
		// once at or below 0.2 it snaps to exactly 0.2.
		if (shakeMgt > 0.2f)
			shakeMgt -= Time.unscaledDeltaTime * (5 + index / 2);
		else
			shakeMgt = 0.2f;

		// Green rises with shake: at the 0.2 floor it is 0.14, and it saturates at 1 once shakeMgt
		// reaches 4.5.
		material.SetColor("_TintColor", new Color(1, Mathf.Clamp01(0.1f + shakeMgt / 5), 0));

		// skyline feeds GradientUpdate's choice between the wide and narrow gradient zoom.
		if (Mathf.Abs(root.localEulerAngles.x) > 10)
			skyline = false;
		else
			skyline = true;

		if (Input.GetKeyDown(KeyCode.O) && !CarScript.dead)
			on = !on;

		// Both roll offsets ease back to zero, so a push such as Death's zAngle = 90 fades out
		// over time.
		zAngle = Mathf.Lerp(zAngle, 0, Time.deltaTime * 5);
		shakeZ = Mathf.LerpAngle(shakeZ, 0, Time.deltaTime * 15);

		// Each axis jitters within ±shakeMgt, and z adds shakeZ; after the 0.75 scale the floor
		// shake of 0.2 gives about ±0.15 degrees.
		shake = new Vector3(UnityEngine.Random.Range(-shakeMgt, shakeMgt), UnityEngine.Random.Range(-shakeMgt, shakeMgt), shakeZ + UnityEngine.Random.Range(-shakeMgt, shakeMgt));
		t.localEulerAngles = shake * 0.75f;

		if (on) {
			Shader.SetGlobalFloat("_Shake", 0.25f + shakeMgt);
			// Horizontal screen position of the player as a fraction of screen width, 0 at the
			// left edge and 1 at the right.
			Shader.SetGlobalFloat("_Target", GetComponent<Camera>().WorldToScreenPoint(player.position).x / Screen.width);
		}

		// Falls back to following the player when there is no target, the car is dead, or the
		// target has passed behind z = -10.
		if (!target || CarScript.dead)
			target = player;
		else {
			if (target && target.transform.position.z < -10)
				target = player;

			// yAngle is the yaw toward the target, and x moves opposite to the target's offset by
			// one fifth: player x 2 with the target 5 right of root gives x = 1.
			yAngle = 90 - Vector3.Angle(t.right, target.position - root.position);
			x = player.position.x - (target.position.x - root.position.x) / 5;
		}

		Vector3 v;

		if (on) {
			// On the first chase frame after top-down (pitch 90), this pulls pitch to 45 and z to
			// -100, so the rig eases in from far behind.
			if (root.eulerAngles.x == 90) {
				v = root.eulerAngles;
				v.x = 45;
				root.eulerAngles = v;
				v = root.position;
				v.z = -100;
				root.position = v;
			}

			sin = Mathf.Lerp(sin, shakeMgt * 2, Time.deltaTime);
			// Vertical bob of ±0.25, so the root height stays between 1.25 and 1.75.
			ySin = Mathf.Sin(Time.time + sin * 2.5f) * 0.25f;

			if (MotorScript.pro_mode)
				x = Mathf.Clamp(x, -10, 10);

			v = root.position;
			v.x = Mathf.Lerp(root.position.x, x, Time.deltaTime * 15);
			root.position = v;
			v = root.position;
			v.y = 1.5f + ySin;
			root.position = v;
			v = root.position;
			// Uses unscaled time, so the rig keeps moving during the 0.05 time scale that Death
			// sets.
			v.z = Mathf.Lerp(root.position.z, -2.5f + shakeMgt / 5 - shake.z / 180, Time.unscaledDeltaTime * 5);
			root.position = v;

			// Rockets take over the view: the root turns toward them and the bottom band turns
			// blue.
			if (target && target.CompareTag("Rocket")) {
				rotation = Quaternion.LookRotation(target.position - root.position);
				root.rotation = Quaternion.Lerp(root.rotation, rotation, Time.deltaTime * 5);
				bColor = Color.blue;
			} else {
				v = root.eulerAngles;
				v.x = Mathf.LerpAngle(root.eulerAngles.x, 0, Time.deltaTime * 5);
				root.eulerAngles = v;
				v = root.eulerAngles;
				v.y = Mathf.LerpAngle(root.eulerAngles.y, yAngle, Time.deltaTime * 5);
				root.eulerAngles = v;
				v = root.eulerAngles;
				// Roll follows zAngle plus a slow sway of ±5 degrees.
				v.z = Mathf.LerpAngle(root.eulerAngles.z, zAngle + Mathf.Sin(Time.time * 2.5f + shakeMgt) * 5, Time.deltaTime * 2.5f);
				root.eulerAngles = v;

				if (MotorScript.blocked)
					bColor = Color.blue;
				else
					bColor = Color.black;
			}
		} else {
			// Top-down view: the root follows the motor's x at height 60 and z = 10, looking
			// straight down.
			if (ySin != 0)
				ySin = 0;
			bColor = Color.black;
			v = t.localPosition;
			v.x = Mathf.Lerp(t.localPosition.x, 0, Time.deltaTime * 2.5f);
			t.localPosition = v;
			v = root.position;
			v.x = Mathf.Lerp(root.position.x, motor.position.x, Time.deltaTime);
			root.position = v;
			v = root.position;
			v.y = Mathf.Lerp(root.position.y, newPos.y, Time.deltaTime * 5);
			root.position = v;
			v = root.position;
			v.z = 10;
			root.position = v;

			root.eulerAngles = new Vector3(90, 0, 0);
		}

		if (on)
			cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, index * 2.5f + 100 + Mathf.FloorToInt(TimerScript.lvlTimer / 15) * 5 + (!MotorScript.blocked ? 0 : 20), Time.deltaTime * 7.5f);
		else
			cam.fieldOfView = Mathf.Lerp(cam.fieldOfView, 45, Time.deltaTime * 15);

		// Keeps the camera from going below ground height 0.
		if (!(t.position.y >= 0)) {
			v = t.position;
			v.y = 0;
			t.position = v;
		}

		v = t.localPosition;
		v.y = Mathf.Lerp(t.localPosition.y, 0, Time.deltaTime * 2.5f);
		t.localPosition = v;

		GradientUpdate();
	}

	public virtual void GradientUpdate() {
		if (skyline)
			gradientCam.orthographicSize = Mathf.Lerp(gradientCam.orthographicSize, 0.5f - Mathf.Clamp01(Mathf.Abs(zAngle / 180) * 0.6f), Time.deltaTime * 5);
		else
			gradientCam.orthographicSize = Mathf.Lerp(gradientCam.orthographicSize, 0.2f, Time.deltaTime * 2.5f);

		Rect r;
		if (on) {
			r = gradientCam.rect;
			r.height = Mathf.Lerp(gradientCam.rect.height, 0.8f, Time.unscaledDeltaTime * 7.5f);
			gradientCam.rect = r;
		} else {
			r = gradientCam.rect;
			r.height = Mathf.Lerp(gradientCam.rect.height, 1, Time.unscaledDeltaTime * 7.5f);
			gradientCam.rect = r;
		}

		// Centers the viewport vertically: a height of 0.8 gives y = 0.1.
		float cY = (1 - gradientCam.rect.height)/2;

		r = gradientCam.rect;
		r.y = cY;
		gradientCam.rect = r;

		Vector3 v;
		if (on) {
			v = gc_t.eulerAngles;
			v.z = t.eulerAngles.z;
			gc_t.eulerAngles = v;
		} else {
			v = gc_t.eulerAngles;
			v.z = 0;
			gc_t.eulerAngles = v;
		}

		v = gc_t.position;
		v.y = !on ? -0.1f : 0;
		gc_t.position = v;

		// Globals are pushed before this frame's easing, so the shader sees the previous frame's
		// colors while the mesh sees the new ones.
		Shader.SetGlobalColor("_cc", cc);
		Shader.SetGlobalColor("_tc", tc);
		Shader.SetGlobalColor("_bc", bc);

		// Easing uses unscaled time so colors keep changing in slow motion; after Ending or while
		// blocked, the else branch fades toward black on scaled time.
		if (!end && !MotorScript.blocked) {
			tc = Color.Lerp(tc, !on ? sc : tColor, Time.unscaledDeltaTime * 2.5f);
			cc = Color.Lerp(cc, !on ? sc : cColor, Time.unscaledDeltaTime * 2.5f);
			bc = Color.Lerp(bc, bColor, Time.unscaledDeltaTime * 2.5f);

			// Per-level shake tinting of the target colors; indices above 6 keep their array
			// colors unchanged.
			if (index == 0) {
				tColor.r = 1 - Mathf.Clamp01(shakeMgt);
				tColor.g = 0.5f - Mathf.Clamp01(shakeMgt);
				cColor.b = 0.1f + Mathf.Clamp(shakeMgt, 0, 0.5f);
			} else if (index == 1) {
				tColor.b = 1 - Mathf.Clamp01(shakeMgt);
				cColor.b = 0.1f + Mathf.Clamp(shakeMgt/2, 0, 0.1f);
			} else if (index == 2)
				tColor.g = 0.1f + Mathf.Clamp(shakeMgt, 0, 0.75f);
			else if (index == 3)
				cColor.r = 0.1f + Mathf.Clamp(shakeMgt, 0, 0.5f);
			else if (index == 4)
				cColor.b = 0.1f + Mathf.Clamp(shakeMgt, 0, 0.5f);
			else if (index == 5)
				tColor.g = 0.1f + Mathf.Clamp(shakeMgt, 0, 0.75f);
			else if (index == 6) {
				tColor.r = 1f;
				cColor.b = Mathf.Clamp(shakeMgt, 0, 0.5f);
			}
		} else {
			tc = Color.Lerp(tc, Color.black, Time.deltaTime * 15);
			cc = Color.Lerp(cc, Color.black, Time.deltaTime * 15);
			bc = Color.Lerp(bc, (!MotorScript.blocked ? Color.black : Color.blue), Time.deltaTime * 15);
		}

		// Colors pair with the vertex rows from top to bottom: sc at y 4, tc at 0.6, cc at 0, bc
		// at -0.6, and sc at -4.
		mesh.colors = new Color[] {
			sc, sc,
			tc, tc,
			cc, cc,
			bc, bc,
			sc, sc
		};
	}

	public virtual void GradientStart () {
		gradientLayer = Mathf.Clamp(gradientLayer, 0, 31);
		cam.clearFlags = CameraClearFlags.Depth;
		// The main camera clears only depth and skips the gradient layer, while the gradient
		// camera sits one depth lower, draws first and sees only that layer.
		cam.cullingMask = cam.cullingMask & ~(1 << (gradientLayer & 31));

		gradientCam = new GameObject("GradientCam", typeof(Camera)).GetComponent<Camera>();
		gradientCam.depth = cam.depth-1;
		gradientCam.farClipPlane = 2;
		gradientCam.orthographic = true;
		gradientCam.orthographicSize = 0.01f;
		gradientCam.cullingMask = 1 << (gradientLayer & 31);
		gradientCam.backgroundColor = Color.black;

		mesh = new Mesh();
	    // Five rows of two vertices at z 1, inside the gradient camera's far clip plane of 2.
	    mesh.vertices = new Vector3[] {
	    	new Vector3(-4, 4, 1),
	    	new Vector3(4, 4, 1),
	    	new Vector3(-4, 0.6f, 1),
	    	new Vector3(4, 0.6f, 1),
	        new Vector3(-4, 0, 1),
	        new Vector3(4, 0, 1),
	        new Vector3(-4, -0.6f, 1),
	        new Vector3(4, -0.6f, 1),
	    	new Vector3(-4, -4, 1),
	    	new Vector3(4, -4, 1)
	    };
	    // Each group of six indices forms one quad from two triangles joining two adjacent rows.
	    mesh.triangles = new int[] {
	    	0, 1, 2, 1, 3, 2,
	    	2, 3, 4, 3, 5, 4,
	    	4, 5, 6, 5, 7, 6,
	    	6, 7, 8, 7, 9, 8
	    };

	    mat = gradient_material;

		gradientPlane = new GameObject("Gradient", typeof(MeshFilter), typeof(MeshRenderer));
		gradientPlane.GetComponent<MeshFilter>().mesh = mesh;
		gradientPlane.GetComponent<Renderer>().material = mat;
		gradientPlane.layer = gradientLayer;
		
		tc = Color.black;
		cc = Color.black;
		bc = Color.black;

		mesh.colors = new Color[] {
			sc, sc,
			sc, sc,
			sc, sc,
			sc, sc,
			sc, sc
		};

		gc_t = gradientCam.transform;

	    Intro();
	}

	public virtual void Intro () {
		sc = Color.black;
		tc = Color.black;
		cc = Color.black;
		bc = Color.black;
	}

	/// <summary>
	/// Types line into text a few characters (step) every 0.05 s. With keep, the line follows the
	/// text already shown; otherwise the text is cleared first.
	/// </summary>
	public static IEnumerator Type(UnityEngine.UI.Text text, string line, int step, bool keep) {
		if (!keep)
			text.text = string.Empty;
		for (int i = 0; i < line.Length; i += step) {
			// The last chunk is shortened: a 7-character line with step 3 types "abc", "def" and
			// then "g". Step must be positive or i never advances.
			text.text += line.Substring(i, Math.Min(step, line.Length - i));
			yield return new WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// Sets end so GradientUpdate fades to black, adds a large shake, and after one second of
	/// scaled time loads the Bridge scene.
	/// </summary>
	public virtual IEnumerator Ending () {
		on = false;
		end = true;
		shakeMgt = 1.5f;
		yield return new WaitForSeconds(1);
		Application.LoadLevel("Bridge");
	}
}
