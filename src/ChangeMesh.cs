using UnityEngine;
using System.Collections;

public class ChangeMesh : MonoBehaviour {

    /* USAGE:
     * Attach to any gameobject with a mesh filter and set a target mesh
     * to override any attempts to change the mesh filter.
     * used because unity sometimes strips out the normals data.
     */

    public Mesh targetMesh   ;  //mesh to override any mesh filter changes with

    


    // Use this for initialization
    void Start () {

        StartCoroutine(CorrectMesh()); // Wait for mesh filter to get set before setting it to the target mesh

    }
	
    IEnumerator CorrectMesh()
    {
        // Waits 0.1 s so this assignment lands after the filter is set during start-up. It runs
        // once, so later changes remain.
        yield return new WaitForSeconds(0.1f);

        this.gameObject.GetComponent<MeshFilter>().mesh = targetMesh; // set mesh filter's mesh to the mesh we want it to be
    }
}
