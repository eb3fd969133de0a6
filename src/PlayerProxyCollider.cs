/*
 * Links a separate collider object to the player's ColliderPlayerObject, which collider objects
 * read on contact.
 */
using UnityEngine;

public class PlayerProxyCollider : MonoBehaviour
{
    public ColliderPlayerObject playerObj;
}
