/*
 * Empty component; its Start and Update do nothing.
 */
using UnityEngine;

public class CoinHeader : MonoBehaviour {

    void Start () {
        
    }

    void Update()
    {
    }

}
