/*
 * Empty behaviour whose Start and Update callbacks do nothing.
 */
using UnityEngine;

public class BarrilanchaFirst : MonoBehaviour
{
    void Start(){
    }
    void Update(){
    }
}
