/*
 * Item data for the health item, carrying only the shared item fields.
 */
using UnityEngine;

public class HealthItemInfor : BaseItemInfor {

}
