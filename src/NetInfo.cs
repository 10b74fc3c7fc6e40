/*
 * Keeps its GameObject alive across scene loads.
 */
using UnityEngine;
using ObneTra ;
public class NetInfo : MonoBehaviour {

    void Start() {

        DontDestroyOnLoad(this.gameObject);

    }
  
 }
