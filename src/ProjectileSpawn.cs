/*
 * Keeps a fixed pool of inactive copies of a prefab, parented to this object, and switches on the
 * first inactive one every FireRate seconds. Objects are created only in Start and never destroyed
 * here; when every pooled object is active, that shot is skipped.
 */
using UnityEngine;

public class ProjectileSpawn : MonoBehaviour {

    private GameObject[] objects;
    public GameObject objectToInstantiate;
    public int poolSize;
    public float FireRate;
    public Transform _origin;
    
    private float _nextShotInSeconds;
    
    void Start () {

        _nextShotInSeconds = FireRate;
        
        objects = new GameObject[poolSize];
        for (int i = 0; i < poolSize; i++) {
            objects[i] = Instantiate(objectToInstantiate) as GameObject;
            objects[i].transform.parent = this.gameObject.transform;
            objects[i].SetActive(false);
        }
    }
    void Update()
    {
        // Decrements the countdown in place and returns while it is still positive; at zero or
        // below it resets and fires.
        if ((_nextShotInSeconds -= Time.deltaTime) > 0)
        {
            return;
        }

        _nextShotInSeconds = FireRate;

        ActivateObject();
    }
    
    //Use this method to activate an object
    public void ActivateObject () {
        // Scans from index 0, so lower slots are reused first.
        for (int i = 0; i < poolSize; i++) {
            if (objects[i].activeInHierarchy==false) {
                objects[i].SetActive(true);
                return;
            }
        }
    }
    

}
