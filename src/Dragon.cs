using UnityEngine;

// Marks a dragon prefab: an item that sits on a castle's heliport.
public class Dragon : MonoBehaviour
{
}
