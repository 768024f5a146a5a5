/*
 * Runs a track editor in which the player draws a closed loop of path nodes, either with the mouse
 * or by moving a tracked image in front of the AR camera, and then edits, simplifies, previews and
 * uploads it. Each frame, Update dispatches on exclusive mode flags to one handler, and outside
 * the drawing modes a walker object loops along the path. The first and last entries of myPath are
 * the same start node, so most loops stop at Count-1 and the last distinct node is at Count-2.
 * Saving chains coroutines: screenshot, track text upload, image upload, then database post, each
 * started only after the previous one succeeds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml.Serialization;

public class TrackEditorManager : MonoBehaviour
{
	public GameObject myNode;
	public GameObject myTrailWalker;
	public GameObject myGuideCan;
	public Transform ARCameraObject;
	public Vector3 ARCameraPosition;
	
	/// <summary>
	/// Closed loop of node transforms: the start node is stored at index 0 and again at the end, so
	/// N distinct nodes take N+1 entries, and the "&lt; 4" checks below require at least three
	/// distinct nodes.
	/// </summary>
	public List<Transform> myPath = new List<Transform>();
	
	private bool pathDrawingMode = false;
	private bool pathARMode = false;
	private bool pathInsertMode = false;
	private bool pathDeleteMode = false;
	/// <summary>
	/// Walker position along the path as a fraction in [0,1), wrapped in Update.
	/// </summary>
	private float percentageTraveled = 0;
	/// <summary>
	/// Export multiplier; combined with CenterPath's ±4 range, it maps coordinates to
	/// 0..8*exportScale, which is 0..400 at the default of 50.
	/// </summary>
	public float exportScale = 50;
	/// <summary>
	/// Sampled track text, built by SaveTrackForPlay and read later by UploadNewTrack.
	/// </summary>
	private string outputLevel = string.Empty;
	/// <summary>
	/// Used as the minimum spacing between newly drawn nodes, as the loop-closing distance in AR
	/// mode, and as the Douglas–Peucker tolerance.
	/// </summary>
	public float pathSimplifyTolerance = 0.1f;
	private Camera interfaceCam;
	private Camera ARCam;

	private string DatabaseURL="http://tracks.example/transfer/";
	
	static TrackEditorManager m_Instance;

	/// <summary>
	/// Looks up the scene's instance on first access and caches it; it stays null, with a warning,
	/// if none exists.
	/// </summary>
	public static TrackEditorManager Instance {
		get {
			if (m_Instance == null) {
				m_Instance = FindObjectOfType(typeof(TrackEditorManager)) as TrackEditorManager;
				if (m_Instance == null)
					Debug.LogWarning("Could not locate TrackEditorManager.");
			}
			return m_Instance;
		}
	}
	
	/// <summary>
	/// Written by TrackerEventHandler on every tracker update and polled each frame by
	/// PlayerIsDrawingARPath.
	/// </summary>
	public TrackableBehaviour.Status mTrackableBehavior;
	private Transform imageTarget;
	private bool canDrawPath = false;

	private bool uploading=false;
	/// <summary>
	/// Sum of the finished upload stages, 0.33 each, which Update adds to the current request's
	/// progress/3 to drive the bar.
	/// </summary>
	private float uploadProgress=0;
	private WWW uploadURL;
	private string userLocation;

    public UIProgressBar UploadBar;
    public UIBtnLoadScene GarageButton;

    public Renderer BlackOut;
    public Renderer MainBlackOut;

	/// <summary>
	/// ControlPointModifier checks inARMode so that it stays idle while the AR camera is drawing.
	/// </summary>
	public bool inARMode(){return pathARMode;}
	public bool inDrawingMode(){return pathDrawingMode;}
	public bool inInsertMode(){return pathInsertMode;}
	public bool inDeleteMode() { return pathDeleteMode; }

	private Texture2D screenData;

	public bool gotTracking=false;
	/// <summary>
	/// Counts frames in AR drawing since SetUpARPath; AR gives up after 2000 frames without
	/// tracking, about 33 s at the 60 fps target set in Start.
	/// </summary>
	public int trackingTimer=0;

	public UIPanelManager mainMenu;

	Vector3 guideCanDefaultPos;

	/// <summary>
	/// Enters free drawing only when neither drawing mode is active. The drag modifier is disabled
	/// so that presses add nodes instead of moving them, the path is cleared, and canDrawPath is
	/// reset so the press that triggered this draws nothing until the button is released.
	/// </summary>
	void SetUpDrawPath(){

		if (!pathDrawingMode && !pathARMode){

			ControlPointModifier mod = interfaceCam.GetComponent("ControlPointModifier") as ControlPointModifier;
			mod.enabled=false;

			pathDrawingMode = true;
            RemoveCurrentPath();	
			pathARMode = false;
			pathInsertMode = false;
			pathDeleteMode = false;
			canDrawPath = false;
        }
	}

	/// <summary>
	/// Starts AR drawing from an empty path if no drawing mode is active. The tracking reset and
	/// the guide and camera placement below run on every call, moving the AR camera back to where
	/// Start recorded it; the guide stays red until tracking turns it green.
	/// </summary>
	void SetUpARPath(){

		if (!pathDrawingMode && !pathARMode){

			pathARMode=true;

			QCARManager.Instance.ARCamera.enabled=true;

			RemoveCurrentPath();

			pathDrawingMode = false;
			pathInsertMode = false;
			pathDeleteMode = false;
		}
		
		gotTracking=false;
		trackingTimer=0;
        
		MainBlackOut.enabled = false;
		
		imageTarget.transform.position = guideCanDefaultPos;
        myGuideCan.transform.position = guideCanDefaultPos;
		myGuideCan.renderer.enabled=true;
		myGuideCan.renderer.material.color = Color.red;
		ARCameraObject.position = ARCameraPosition;

	}

	/// <summary>
	/// Leaves AR mode and simplifies whatever was traced; it falls back to the default loop if
	/// fewer than three distinct nodes remain.
	/// </summary>
	void CancelAR(){
		
		pathARMode=false;
		QCARManager.Instance.ARCamera.enabled=false;
		SimplifyPath();
		MainBlackOut.enabled = true;
		myGuideCan.renderer.enabled=false;
		
		if (myPath.Count<4){
			CreateDefaultPath();
		}
	}
	
	void Start () {
		// The prefab must be set before CreateDefaultPath instantiates it.
		if (myNode == null){
			myNode = (GameObject)Resources.Load("TrackEditor/Prefabs/PathPointSphere");
		}
		
		if (myPath.Count < 4) {
			CreateDefaultPath();
		}
		
		interfaceCam = GameObject.Find("Main Camera").camera;
		ARCam = GameObject.Find("ARCamera").camera;
		imageTarget = GameObject.Find("ImageTarget").transform;

		Application.targetFrameRate = 60;
		BlackOut.enabled = false;
		MainBlackOut.enabled = true;
		myGuideCan.renderer.enabled=false;
		guideCanDefaultPos = Vector3.zero;

		// The panel hierarchy is activated because GameObject.Find cannot return the inactive
		// location toggle; afterwards the children are hidden again and only the root stays
		// active.
		GameObject pM = GameObject.Find("PanelManager");
		pM.SetActiveRecursively(true);
		UIStateToggleBtn locationSelect = (UIStateToggleBtn)GameObject.Find("LocationRadioButton").GetComponent("UIStateToggleBtn");
		
		// State indices 0 to 4 here must match the location names chosen from StateNum in
		// SaveTrackForPlay.
		locationSelect.SetStateLabel(0,Language.Get("GERMANY"));
		locationSelect.SetStateLabel(1,Language.Get("ITALY"));
		locationSelect.SetStateLabel(2,Language.Get("MONACO"));
		locationSelect.SetStateLabel(3,Language.Get("VALERO CORNER STORE"));
		locationSelect.SetStateLabel(4,Language.Get("CIRCUIT OF THE AMERICAS"));
		
		pM.SetActiveRecursively(false);
		pM.active=true;

		// Recorded so that each SetUpARPath call can put the AR camera back.
		ARCameraPosition = ARCam.transform.position;
		Debug.Log(ARCameraPosition);
		
	}
	
	void Update () {

		if (myTrailWalker==null) return;

		Vector3 pos ;
		
		// The guide sits under the last distinct node (Count-2), right after which the next drawn
		// node is inserted.
		if (myPath.Count>1){
			pos = myPath[myPath.Count-2].transform.position;
		}else{
			pos = Vector3.zero;
		}
		
		pos.y=-1;
		
		
		myGuideCan.transform.position = pos;

		if (pathDrawingMode) {
			PlayerIsDrawingPath();
		} else if (pathARMode){
			PlayerIsDrawingARPath();
		} else { //Path Walking Modes
			if (pathInsertMode){
				PlayerIsInsertingNodes();
			}
			
			if (pathDeleteMode){
				PlayerIsDeletingNode();
			}
			
			// Advances 1.5 path lengths per second, so one lap takes about 0.67 s; subtracting 1
			// instead of zeroing keeps the overshoot.
			percentageTraveled += Time.deltaTime * 1.5f;
			if(percentageTraveled >= 1.0f){
				percentageTraveled-=1.0f;
			}
			
			iTween.PutOnPath(myTrailWalker, myPath.ToArray(), percentageTraveled);
			
			// Aims the walker at a point 0.05 further along, so it faces its direction of travel.
			myTrailWalker.transform.LookAt(iTween.PointOnPath(myPath.ToArray(), percentageTraveled+0.05f));
		}
		
        if (uploading && uploadURL != null)
        {
            // Each finished stage adds 0.33, so three stages fill the bar to about 0.99.
            UploadBar.Value = uploadURL.progress / 3 + uploadProgress;

        }
	}

	/// <summary>
	/// One click deletes the clicked node and then leaves delete mode, whether or not the deletion
	/// was allowed. FindIndex gives -1 for objects outside the path and 0 for the start node, so
	/// "&lt;= 0" rejects both; Count-1 is the start node's duplicate entry.
	/// </summary>
	void PlayerIsDeletingNode(){
		if (Input.GetMouseButtonDown(0)) {
			Ray ray = interfaceCam.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,10)){
				Transform target = hit.transform;
				int targetId = myPath.FindIndex(item => item == target);
				if (targetId<=0 || targetId== myPath.Count-1) {
					Debug.Log("Cannot delete Start/Finish Line!");
				}else{
					myPath.RemoveAt(targetId);
					Destroy(target.gameObject);
				}
				
				TogglePathDelete();
				
			}
		}
	}

	/// <summary>
	/// Runs each frame in AR mode. It colours the guide green while the image target is detected or
	/// tracked and white otherwise, and reports an achievement only once, guarded by the ARTrack
	/// preference.
	/// </summary>
	void PlayerIsDrawingARPath(){
			if ((mTrackableBehavior==TrackableBehaviour.Status.DETECTED || 
				mTrackableBehavior == TrackableBehaviour.Status.TRACKED) ) {
				myGuideCan.renderer.material.color = Color.green;
				gotTracking=true;
				
				if (PlayerPrefs.GetInt("ARTrack")==0){
					GameCenterBinding.reportAchievement("10005",100);
					PlayerPrefs.SetInt("ARTrack",1);

				}
			}else{
				myGuideCan.renderer.material.color = Color.white;
			}
			
			// If no tracking has been seen within 2000 frames, AR is abandoned, the default loop
			// is rebuilt and the failure panel is shown.
			trackingTimer++;
			if (trackingTimer>2000 && !gotTracking) {
				CancelAR();
				CreateDefaultPath();
				mainMenu.BringIn("Panel_ARFail");
				return;
			}

			// Projects the image target into the AR camera's screen. While that point is inside
			// the view, the same screen point is cast from the interface camera, so the node lands
			// 7 units down its ray just as in mouse drawing.
			Vector3 pos = ARCam.WorldToScreenPoint(imageTarget.position);

			if (pos.x > 0 && pos.x <ARCam.pixelWidth && pos.y > 0 && pos.y <ARCam.pixelHeight){
				Ray ray =interfaceCam.ScreenPointToRay( pos );
				
				//define Ray
				if(myPath.Count==0){
					AddNodeToPath(ray.GetPoint(7));
				}else{
					Vector3 prevPos = myPath[myPath.Count-2].position;
					Vector3 newPos = ray.GetPoint(7);
					
					if (Vector3.Distance(prevPos,newPos)>pathSimplifyTolerance){
						AddNodeToPath(newPos);
					}
					
					// Once there are more than five entries, coming within tolerance of the start
					// closes the loop: AR ends and the main panel returns.
					if (myPath.Count>5){
						if (Vector3.Distance(newPos,myPath[0].position)<pathSimplifyTolerance){
							CancelAR();
							UIPanelManager pM = (UIPanelManager)GameObject.Find("PanelManager").GetComponent("UIPanelManager");
							pM.BringIn("Panel_Main");
						}
					}
					
				}
				
			}

	}
	
	/// <summary>
	/// Releasing the button with at least three distinct nodes ends drawing: the path is simplified
	/// and centred, and dragging is re-enabled. A release with fewer nodes keeps drawing mode, so
	/// the player can continue the same path.
	/// </summary>
	void PlayerIsDrawingPath() {
		
		if (!Input.GetMouseButton(0) && myPath.Count >= 4) {
			SimplifyPath();
			pathDrawingMode = false;
			
			ControlPointModifier mod = interfaceCam.GetComponent("ControlPointModifier") as ControlPointModifier;
			mod.enabled=true;

			canDrawPath = true;
		}
		
		
		// Drawing resumes only after a release, so a press still held from the button that started
		// drawing mode adds nothing.
		if (!Input.GetMouseButton(0))
			canDrawPath = true;
		
		if (Input.GetMouseButton(0) && canDrawPath) {
				Ray ray =interfaceCam.ScreenPointToRay( Input.mousePosition );
				
				//define Ray
				if(myPath.Count==0)
				{
					// The first node becomes the start and fills both ends of the list (see
					// AddNodeToPath).
					AddNodeToPath(ray.GetPoint(7));
				}else{
					Vector3 prevPos = myPath[myPath.Count-2].position;
					Vector3 newPos = ray.GetPoint(7);
					
					// Points closer than the tolerance to the last distinct node are skipped; for
					// example, a 0.05 step is dropped at the default of 0.1.
					if (Vector3.Distance(prevPos,newPos)>pathSimplifyTolerance){
						AddNodeToPath(newPos);
					}
					
				}
			

		}
	}
	
	/// <summary>
	/// Switches off every other mode and flips insert mode; called both from the UI and by
	/// PlayerIsInsertingNodes after a successful insert.
	/// </summary>
	public void TogglePathInsert(){
		pathDrawingMode = false;
		pathARMode = false;
		pathDeleteMode = false;
		
		if (!pathInsertMode) {
			pathInsertMode = true;
		} else {
			pathInsertMode = false;
		}
		
		
		
	}
	
	public void TogglePathDelete(){
		pathDrawingMode = false;
		pathARMode = false;
		pathInsertMode = false;
		
		if (!pathDeleteMode) {
			pathDeleteMode = true;
		} else {
			pathDeleteMode = false;
		}
		
	}
	
	/// <summary>
	/// Each press makes one insertion attempt, because canDrawPath stays cleared until release.
	/// Points whose x is 8 or more are ignored, and insert mode stays on for them.
	/// </summary>
	void PlayerIsInsertingNodes(){
		if (!Input.GetMouseButton(0))
			canDrawPath = true;
		
		
		if (Input.GetMouseButton(0) && canDrawPath) {
			Ray ray =interfaceCam.ScreenPointToRay( Input.mousePosition );

			Vector3 newPos = ray.GetPoint(7);
			if (newPos.x < 8){
				InsertNodeToPath(newPos);
			
				TogglePathInsert();
			}
			
			canDrawPath = false;
		}
	}
	
	/// <summary>
	/// Destroys and removes entries from the front until the list is empty.
	/// </summary>
	void RemoveCurrentPath(){
		while (myPath.Count > 0) {
			GameObject myObj = myPath[0].gameObject;
			if (myObj != null) {
				Destroy (myObj);
			}
			
			myPath.RemoveAt(0);
			
		}
	}
	
	/// <summary>
	/// Builds a four-node loop. The fourth node gets the start material and is also inserted at
	/// index 0, giving the entries [start, (2,0,2), (2,0,-2), (-0.5,0,-2), start].
	/// </summary>
	void CreateDefaultPath(){
		RemoveCurrentPath();
		GameObject myNodeInstance = (GameObject)Instantiate(myNode);
	    myNodeInstance.transform.position = new Vector3(2, 0, 2);
		myPath.Add(myNodeInstance.transform);

		myNodeInstance = (GameObject)Instantiate(myNode);
	    myNodeInstance.transform.position = new Vector3(2, 0, -2);
		myPath.Add(myNodeInstance.transform);

		myNodeInstance = (GameObject)Instantiate(myNode);
	    myNodeInstance.transform.position = new Vector3(-0.5f, 0, -2);
		myPath.Add(myNodeInstance.transform);

		myNodeInstance = (GameObject)Instantiate(myNode);
	    myNodeInstance.transform.position = new Vector3(-2, 0, 0);
		myNodeInstance.renderer.material =  (Material)Resources.Load("TrackEditor/Materials/PathPoint_Start");
		myPath.Add(myNodeInstance.transform);
		myPath.Insert(0,myNodeInstance.transform);

	}

	void AddNodeToPath(){
		AddNodeToPath(new Vector3(0,0,0));
	}
	
	/// <summary>
	/// On an empty list the new node is added twice and becomes both ends of the loop. Otherwise it
	/// goes just before the closing duplicate, after the last distinct node; for example, [S, A, S]
	/// plus B gives [S, A, B, S].
	/// </summary>
	void AddNodeToPath(Vector3 pos){

			GameObject myNodeInstance = (GameObject)Instantiate(myNode);
            myNodeInstance.transform.position = pos;

            if (myPath.Count == 0)
            {
                myNodeInstance.renderer.material = (Material)Resources.Load("TrackEditor/Materials/PathPoint_Start");
                myPath.Add (myNodeInstance.transform);
                myPath.Add (myNodeInstance.transform);
                
            }
            else
            {
                myPath.Insert (myPath.Count - 1, myNodeInstance.transform);
            }
	}

    /// <summary>
    /// Places a node in the path segment nearest to pos: it finds the closest entry, then compares
    /// that entry's incoming and outgoing segments. Strict "&lt;" keeps the first of equal
    /// distances, so the start node resolves to index 0 and never to its duplicate at Count-1,
    /// which keeps nextId within the list.
    /// </summary>
    void InsertNodeToPath(Vector3 pos)
    {
		int baseId = 0;
		int prevId;
		int nextId;
		
		float smallestDist = 9999999f;
		float newdist;
		
		GameObject myNodeInstance = (GameObject)Instantiate(myNode);
       	myNodeInstance.transform.position = pos;
		
		for (int i=0; i<myPath.Count; i++){
			newdist = Vector3.Distance(myPath[i].position,pos);
			
			if (newdist< smallestDist){
				baseId = i;
				smallestDist = newdist;
			}
		}
		
		// The start node's predecessor wraps to the last distinct node at Count-2.
		if (baseId==0){
			prevId = myPath.Count-2;
		}else{
			prevId = baseId - 1;
		}
		
		nextId = baseId + 1;
		
		Debug.Log( SegmentPointDistance(myPath[prevId].position,myPath[baseId].position,pos).ToString("f6") + " vs " + SegmentPointDistance(myPath[baseId].position,myPath[nextId].position,pos).ToString("f6") );
		
		// Inserting at prevId+1 puts the node between prev and base, and inserting at nextId puts
		// it between base and next. With base 0 and prev at Count-2, prevId+1 is Count-1, just
		// before the closing duplicate.
		if (SegmentPointDistance(myPath[prevId].position,myPath[baseId].position,pos) < SegmentPointDistance(myPath[baseId].position,myPath[nextId].position,pos)){
			myPath.Insert(prevId+1,myNodeInstance.transform);
			Debug.Log("Inserting Point between: " + prevId + " " + baseId);
		}else{
			myPath.Insert(nextId,myNodeInstance.transform);
			Debug.Log("Inserting Point between: " + baseId + " " + nextId);
		}
	}
	
	
	        /// <summary>
        /// Gets the distance a Point is from a line segment defined by two Points.
        /// </summary>
        /// <param name="Point1">First Point of the line segment.</param>
        /// <param name="Point2">Second Point of the line segment.</param>
        /// <param name="Point">Point that we are measuring it's distance to.</param>
        /// <returns></returns>
        public static float SegmentPointDistance(Vector3 Point1, Vector3 Point2, Vector3 Point)
        {
            // If Point projects beyond Point2, the distance to Point2 is returned; if beyond
            // Point1, the distance to Point1; otherwise the XZ perpendicular distance. For
            // example, with segment (0,0,0)-(2,0,0) and point (3,0,1), Temp = 2 > 0, so the result
            // is √2 ≈ 1.414.
            float Temp = Vector3.Dot(Point - Point2, Point2 - Point1);
            if (Temp > 0)
                return Mathf.Sqrt(Vector3.Dot(Point2 - Point, Point2 - Point));

            Temp = Vector3.Dot(Point - Point1, Point1 - Point2);
            if (Temp > 0)
                return Mathf.Sqrt(Vector3.Dot(Point1 - Point, Point1 - Point));

            return PerpendicularDistance(Point1, Point2, Point);
        }

    /// <summary>
    /// Centres the distinct nodes on their average, skipping the duplicate, which moves with index
    /// 0. It then scales them uniformly so the largest |x| or |z| becomes 4; for example, a largest
    /// coordinate of 2 after centring gives a scale of 2.
    /// </summary>
    private void CenterPath(){
    	Vector3 avgPos = Vector3.zero;
		
		for (int i=0;i<myPath.Count-1;i++){
			avgPos = avgPos + myPath[i].position;
		}
	
		avgPos = avgPos / ((float)myPath.Count-1);
	
		for (int i=0;i<myPath.Count-1;i++){
			myPath[i].position = myPath[i].position - avgPos;
		}   	
		
		float maxPos = 0;
			
		for (int i=0;i<myPath.Count-1;i++){
			if (Mathf.Abs(myPath[i].position.x) > maxPos){
				maxPos =Mathf.Abs(myPath[i].position.x);
			}
			
			if (Mathf.Abs(myPath[i].position.z) > maxPos){
				maxPos =Mathf.Abs(myPath[i].position.z);
			}
		} 
		
		float maxScale = 4 / maxPos;

		for (int i=0;i<myPath.Count-1;i++){
			myPath[i].position =  myPath[i].position * maxScale;
		}
        	
    }

    /// <summary>
    /// Replaces the path with its Douglas–Peucker reduction and then centres it. It returns with
    /// the path unchanged and uncentred when there are fewer than three entries, or when no node
    /// was removed, because newPath then holds every distinct node.
    /// </summary>
    private void SimplifyPath()
    {
        GameObject myObj;
        List<Vector3> newPath = DouglasPeuckerReduction(myPath, pathSimplifyTolerance);
        if (newPath == null)
        {
            return;
        }
        else if (newPath.Count == myPath.Count - 1)
        {
            return;
        }

        while (myPath.Count > 0)
        {
            myObj = myPath[0].gameObject;
            if (myObj != null)
            {
                Destroy(myObj);
            }
            myPath.RemoveAt(0);
        }

        // The kept points after the first are recreated in order; the start point is then created
        // once and placed at both ends to close the loop again.
        for (int i=1; i!= newPath.Count;i++ )
        {
            myObj = (GameObject)Instantiate(myNode);
            myObj.transform.position = newPath[i];
            
            myPath.Add(myObj.transform);
        }
        myObj = (GameObject)Instantiate(myNode);
        myObj.transform.position = newPath[0];
        myObj.renderer.material.color = new Color(1, 0, 0, 1);
        myPath.Add(myObj.transform);
        myPath.Insert(0, myObj.transform);

        CenterPath();
    }

    /// <summary>
    /// Works only on the distinct nodes, index 0 to Count-2, and keeps both of those; it returns
    /// null for fewer than three entries. Kept indices are sorted, so the returned positions follow
    /// path order with the start first.
    /// </summary>
    public static List<Vector3> DouglasPeuckerReduction(List<Transform> Points, float Tolerance)
    {
        if (Points == null || Points.Count < 3)
            return null;

        int firstPoint = 0;
        int lastPoint = Points.Count - 2;
        List<int> pointIndexsToKeep = new List<int>();

        //Add the first and last index to the keepers
        pointIndexsToKeep.Add(firstPoint);
        pointIndexsToKeep.Add(lastPoint);

        DouglasPeuckerReduction(Points, firstPoint, lastPoint,
        Tolerance, ref pointIndexsToKeep);

        List<Vector3> returnPoints = new List<Vector3>();
        pointIndexsToKeep.Sort();
        foreach (int index in pointIndexsToKeep)
        {
            returnPoints.Add(Points[index].position);
        }

        return returnPoints;
    }
    /// <summary>
    /// Douglases the peucker reduction.
    /// </summary>
    /// <param name="points">The points.</param>
    /// <param name="firstPoint">The first point.</param>
    /// <param name="lastPoint">The last point.</param>
    /// <param name="tolerance">The tolerance.</param>
    /// <param name="pointIndexsToKeep">The point index to keep.</param>
    private static void DouglasPeuckerReduction(List<Transform> points, int firstPoint, int lastPoint, float tolerance, ref List<int> pointIndexsToKeep)
    {
        // Finds the node between firstPoint and lastPoint that lies farthest from the line through
        // them. If it is beyond tolerance, it is kept and both halves are reduced recursively;
        // otherwise everything strictly between is dropped. indexFarthest keeps its initial 0 when
        // nothing scores above zero, which the check below uses to stop.
        float maxDistance = 0;
        int indexFarthest = 0;

        for (int index = firstPoint; index < lastPoint; index++)
        {
            float distance = PerpendicularDistance
                (points[firstPoint].position, points[lastPoint].position, points[index].position);
            if (distance > maxDistance)
            {
                maxDistance = distance;
                indexFarthest = index;
            }
        }

        if (maxDistance > tolerance && indexFarthest != 0)
        {
            //Add the largest point that exceeds the tolerance
            pointIndexsToKeep.Add(indexFarthest);

            DouglasPeuckerReduction(points, firstPoint,
            indexFarthest, tolerance, ref pointIndexsToKeep);
            DouglasPeuckerReduction(points, indexFarthest,
            lastPoint, tolerance, ref pointIndexsToKeep);
        }
    }
    /// <summary>
    /// Perpendicular Distance
    /// </summary>
    /// <param name="Point1">Point1</param>
    /// <param name="Point2">Point2</param>
    /// <param name="Point">Point</param>
    /// <returns>float</returns>
    public static float PerpendicularDistance(Vector3 Point1, Vector3 Point2, Vector3 Point)
    {
        //Area = |(1/2)(x1y2 + x2y3 + x3y1 - x2y1 - x3y2 - x1y3)|   *Area of triangle
        //Base = v((x1-x2)²+(x1-x2)²)                               *Base of Triangle*
        //Area = .5*Base*H                                          *Solve for height
        //Height = Area/.5/Base

        float area = Mathf.Abs(.5f * (Point1.x * Point2.z + Point2.x * Point.z + Point.x * Point1.z - Point2.x * Point1.z - Point.x * Point2.z - Point1.x * Point.z));
        // For example, with (0,0,0), (2,0,0) and (1,0,3), the area is 3, the base is 2 and the
        // height is 3/2*2 = 3; only x and z are used.
        float bottom = Mathf.Sqrt(Mathf.Pow(Point1.x - Point2.x, 2) + Mathf.Pow(Point1.z - Point2.z, 2));
        float height = area / bottom * 2;

        return height;
    }

	/// <summary>
	/// Writes two files to a Documents folder beside the app data. One is a timestamped preview of
	/// points sampled along the spline and scaled for export; the other is a play file with a name,
	/// a random hash and seed, and one "cp" line per distinct node in raw coordinates.
	/// </summary>
	void ExportTrack(){
	
		if(myPath == null || myPath.Count < 4){
			Debug.Log("No Path to Export");
			return;
		}

		// Ten samples per entry: 5 entries give a step of 0.02, which yields 50 samples.
		float exportDelta = 1.0f / ((float)myPath.Count*10);
	
		Vector3 pos;
	
		string myFolder = Application.dataPath + "/../../Documents/";
		string pathFile = myFolder + "TrackPreview_" + System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".txt";  
		string listFile = myFolder + "TrackPlay_" + System.DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".txt";  
	
		StreamWriter sw = new StreamWriter(pathFile);
		
		float perc = 0;
	
		
		while (perc < 1) {
			pos = iTween.PointOnPath(myPath.ToArray(),perc);
			// With CenterPath's ±4 range, x*s + 4s spans 0..8s; at s = 50, x = -4 gives 0 and x =
			// 4 gives 400.
			pos.x = pos.x*exportScale+exportScale*4f;
			pos.z = pos.z*exportScale+exportScale*4f; 
			sw.WriteLine(pos.x.ToString("f6") + "\t" + pos.z.ToString("f6"));
			perc +=exportDelta;
		}
		
		sw.Close();
		
		Debug.Log("Done!  ( " + pathFile + " )"); 
		
		sw = new StreamWriter(listFile);
		sw.WriteLine("name\tMigTrackEditorExportTest");
		sw.WriteLine("hash\t" + Random.Range(0,10000000));
		sw.WriteLine("seed\t" + Random.Range(0,10000000));
		
		for (int i=0; i<myPath.Count-1;i++){
			pos = myPath[i].position;
			sw.WriteLine("cp\t" + pos.x.ToString("f6") + "\t0\t" + pos.z.ToString("f6"));
		}
	
		sw.Close();
		
		Debug.Log("Done!  ( " + listFile + " )"); 

	
	}

	/// <summary>
	/// Samples the track into outputLevel, sanitises the name field and picks the location, then
	/// starts the screenshot coroutine that begins the upload chain. The garage button stays
	/// disabled until a stage fails or the database post succeeds.
	/// </summary>
	void SaveTrackForPlay(){
		
		if(myPath == null || myPath.Count < 4){
			Debug.Log("No Track to Save");
			return;
		}
		
		GarageButton.controlIsEnabled=false;
		BlackOut.enabled=true;
		uploading=true;
		
	
		float exportDelta = 1.0f / ((float)myPath.Count*10);
	
		Vector3 pos;
	
		float perc = 0;
		outputLevel = string.Empty;
		uploadProgress = 0;
		
		while (perc < 1) {
			pos = iTween.PointOnPath(myPath.ToArray(),perc);
			pos.x = pos.x*exportScale+exportScale*4f;
			pos.z = pos.z*exportScale+exportScale*4f; 
			outputLevel +=  pos.x.ToString("f6") + "\t" + pos.z.ToString("f6") + "\n";
			perc +=exportDelta;
		}
		

		UITextField myName = GameObject.Find("Field_Name").GetComponent("UITextField") as UITextField;
		// Strips every invalid path or file-name character, turns spaces into underscores and
		// falls back to NoName, because the name becomes the uploaded file names.
		string invalidChars = new string( Path.GetInvalidPathChars() ) + new string(Path.GetInvalidFileNameChars());

		foreach (char c in invalidChars){
			myName.Text = myName.Text.Replace(c.ToString(),string.Empty);
		}

		myName.Text = myName.Text.Replace(" ","_");

		if (string.IsNullOrEmpty(myName.Text)){
			myName.Text="NoName";
		}
		
		UIStateToggleBtn locationSelect = (UIStateToggleBtn)GameObject.Find("LocationRadioButton").GetComponent("UIStateToggleBtn");
		// StateNum 0, or any value outside 1 to 4, leaves Germany.
		userLocation = "Germany";
		
		if (locationSelect.StateNum==1){
			userLocation = "Italy";
		}
		
		if (locationSelect.StateNum==2){
			userLocation = "Monaco";
		}

		if (locationSelect.StateNum==3){
			userLocation = "Valero Corner Store";
		}

		if (locationSelect.StateNum==4){
			userLocation = "Circuit of The Americas";
		}
		
				
		StartCoroutine(TakeTrackScreenShot(myName.Text));
	
		Debug.Log("Track Saved!"); 
	
	
	}

	/// <summary>
	/// Hides the GUI camera and waits for the end of the frame, so ReadPixels copies the finished
	/// frame without the interface. The capture is 70% of the width by 80% of the height, starting
	/// 5% up; on 1024×768 that gives a 716×614 texture, which UploadNewImage later encodes.
	/// </summary>
	IEnumerator TakeTrackScreenShot(string trackName="TrackEditorScreen"){
		
		Camera myGUICam = GameObject.Find("GUI Camera").camera;
		myGUICam.enabled = false;
		yield return new WaitForEndOfFrame();

		int width = Screen.width;
        int height = Screen.height;	
		screenData = new Texture2D((int)(width*0.7f), (int)(height*0.8f), TextureFormat.RGB24, false); 
		// Read screen contents into the texture
		Rect captureRect = new Rect(0,height*0.05f,width*0.7f,height*0.8f);
		screenData.ReadPixels(captureRect, 0, 0);
		screenData.Apply();

		Debug.Log("Screen Shot Taken!"); 

		print(PlayerPrefs.GetString("fb_id"));
		
		StartCoroutine(UploadNewTrack(trackName));

		myGUICam.enabled = true;
		
	}

	/// <summary>
	/// First upload stage: posts outputLevel as text. On success it adds 0.33 to the progress and
	/// starts the image upload; on error it shows a connection message and re-enables the garage
	/// button, which ends the chain.
	/// </summary>
	IEnumerator UploadNewTrack(string FileName){
		
		Debug.Log("UPLOAD NEW TRACK");
		
		byte[] bytesArray = StrToByteArray(outputLevel);
				
		Debug.Log("BYTES: " + bytesArray.Length);
		
		WWWForm postForm = new WWWForm();
        postForm.AddBinaryData("theFile",bytesArray,FileName + ".txt","text/plain");
		
		//get the URL
		uploadURL= new WWW(DatabaseURL+"Tracks_UploadTrackData.php?fbid="+PlayerPrefs.GetString("fb_id"),postForm);
        yield return uploadURL;
		
		// check for errors
        if (uploadURL.error == null)
        {
            
            Debug.Log("upload done :" + uploadURL.text);
			
			uploadProgress+= 0.33f;
			UploadBar.Text=Language.Get("UPLOADING TRACK");
			
			StartCoroutine(UploadNewImage(FileName));
            
            
        }
        else
        {
            Debug.Log("Error during upload: " + uploadURL.error);
            UploadBar.Text=Language.Get("CONNECTION ERROR");
            GarageButton.controlIsEnabled=true;
        }
	}

	/// <summary>
	/// UTF-8 bytes of the sampled track text for the upload form.
	/// </summary>
	public static byte[] StrToByteArray(string str)
	{
		System.Text.UTF8Encoding encoding=new System.Text.UTF8Encoding();
    	return encoding.GetBytes(str);
	}
	
	
	/// <summary>
	/// Last stage: registers the track with escaped creator, location and name parameters. On
	/// success it shows completion, increments the TracksMade count and re-enables the garage
	/// button.
	/// </summary>
	IEnumerator PostToDatabase(string trackName){
		
		uploadURL = new WWW(DatabaseURL+"Tracks_PostNewTrack.php?creatorfacebookid="+WWW.EscapeURL(PlayerPrefs.GetString("fb_id"))+"&creatorfacebookusername="+WWW.EscapeURL(PlayerPrefs.GetString("fb_username"))+"&locationtype=" + WWW.EscapeURL(userLocation) + "&featured=0&RatingCount=0&RatingTotal=0&trackname="+WWW.EscapeURL(trackName));      
		
		print(uploadURL.url);
		
		yield return uploadURL;
		
		
		// check for errors
        if (uploadURL.error == null)
        {
            
            Debug.Log("upload done :" + uploadURL.text);
            
        }
        else
        {
            Debug.Log("Error during upload: " + uploadURL.error);
            UploadBar.Text=Language.Get("CONNECTION ERROR");
            GarageButton.controlIsEnabled=true;
			
        }
		
		if(uploadURL.isDone && uploadURL.error == null){
			UploadBar.Text=Language.Get("SAVING COMPLETE!");
			
			int TracksMade = PlayerPrefs.GetInt("TracksMade");
			
			TracksMade++;
			PlayerPrefs.SetInt("TracksMade",TracksMade);
			
			GarageButton.controlIsEnabled=true;
		}
	}
	
	
	
	/// <summary>
	/// Second stage: uploads the screenshot as PNG under the same form field, then starts
	/// PostToDatabase.
	/// </summary>
	IEnumerator UploadNewImage(string FileName){
		
		Debug.Log("UPLOAD NEW TRACK");
		
		byte[] bytesArray = screenData.EncodeToPNG();
		
		
		print("BYTES: " + bytesArray.Length);
		
		WWWForm postForm = new WWWForm();
        postForm.AddBinaryData("theFile",bytesArray,FileName + ".png","image/png");
		
		//get the URL
		uploadURL = new WWW(DatabaseURL+"Tracks_UploadTrackData.php?fbid="+PlayerPrefs.GetString("fb_id"),postForm);
        yield return uploadURL;
		
		// check for errors
        if (uploadURL.error == null)
        {
            
            Debug.Log("upload done :" + uploadURL.text);
			
			uploadProgress+= 0.33f;
			UploadBar.Text=Language.Get("SAVING TRACK IMAGE");
			
			StartCoroutine(PostToDatabase(FileName));
            
            
        }
        else
        {
            Debug.Log("Error during upload: " + uploadURL.error);
            UploadBar.Text=Language.Get("CONNECTION ERROR");
            GarageButton.controlIsEnabled=true;
        }
	}
}
