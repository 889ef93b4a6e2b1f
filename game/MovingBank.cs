/*
 * Moves this object around a closed loop of tagged scene nodes, visited in name order, and wraps
 * from the last node back to the first. Start fills the node list and sets the first target. Each
 * Update then either advances the target or moves toward it while tilting to the ground below.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MovingBank : MonoBehaviour {
	
	public List<GameObject> nodeList;
	public GameObject currNode;
	
	private int nodeNum;
	public int atNode;
	public int nodeListSize;
	
	private Ray ray;
	private RaycastHit groundHit;
	
	private DataController DaController;

	// Use this for initialization
	void Start () {

		DaController = GameObject.Find ("DataController").GetComponent<DataController> ();

		nodeList = new List<GameObject>();

		GameObject[] nodes;
		// On the online level named here, nodes tagged "OnlineBankNode" are used; elsewhere, nodes
		// tagged "Node".
		if (DaController.onlineLevelTheName == "Eucalyptus Bluff Resting Grounds") {
						nodes = GameObject.FindGameObjectsWithTag ("OnlineBankNode")
								.OrderBy (go => go.name).ToArray ();
				} else {
						nodes = GameObject.FindGameObjectsWithTag ("Node")
								.OrderBy (go => go.name).ToArray ();
				}
		for(int i = 0; i < nodes.Length; i++){
			nodeList.Add (nodes[i]);
		}
		
		nodeListSize = nodeList.Count;
		// Throws if no tagged nodes were found.
		currNode = nodeList[0];
		nodeNum = 0;
	}
	
	// Update is called once per frame
	void Update () {	
		transform.up = groundHit.normal;
		
		// The arrival distance equals the node count, so with 5 nodes the object counts as arrived
		// within 5 units.
		if(Vector3.Distance(currNode.transform.position, transform.position) < nodeListSize){
			nodeNum++;

			// With 5 nodes, nodeNum goes from 4 to 5 and is reset to 0.
			if(nodeNum > nodeListSize - 1){
				nodeNum = 0;
			}
			
			currNode = nodeList[nodeNum];
			atNode = nodeNum;
			
			
		} else {
			float speeed = 20;
			ray = new Ray(transform.position, Vector3.down);
			if(Physics.Raycast(ray, out groundHit)){
				transform.rotation = Quaternion.FromToRotation(Vector3.up, groundHit.normal) * transform.rotation;
				
				if(Vector3.Angle(transform.position, groundHit.normal) > 90){
					float invAngle = Vector3.Angle(transform.position, groundHit.normal);
					Quaternion tiltAround = Quaternion.Euler (0, -invAngle, 0);
			    	transform.rotation = Quaternion.Slerp(transform.rotation, tiltAround, Time.deltaTime * 1);
				}
				
				if(Vector3.Angle(transform.position, groundHit.normal) < 90){
					float angl = Vector3.Angle(transform.position, groundHit.normal);
					Quaternion tiltAround = Quaternion.Euler (0, angl, 0);
			    	transform.rotation = Quaternion.Slerp(transform.rotation, tiltAround, Time.deltaTime * 1);		
				}
			}
			
			// 20 units per second, independent of frame rate.
			transform.position = Vector3.MoveTowards (transform.position, currNode.transform.position, speeed * Time.deltaTime);
			
		}
	}
}
