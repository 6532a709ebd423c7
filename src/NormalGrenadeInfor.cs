/*
 * Item data for the normal grenade, carrying only the shared item fields.
 */
using UnityEngine;

public class NormalGrenadeInfor : BaseItemInfor {

}
