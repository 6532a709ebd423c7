/*
 * Singleton holding the equipped gun and grenade objects, which PlayerController reads by index.
 */
using UnityEngine;

public class PlayerEquipmentContainer : SingletonBehaviour<PlayerEquipmentContainer> {

    public GameObject[] activeGuns;
    public GameObject[] activeItems;
}
