/*
 * Popup showing a weapon list: Show activates it, slides its indicator to the given x while
 * keeping the indicator's own y and z, and asks the list controller to rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using AddComponent;
using UnityEngine.UI;

public class FloatingEquipPanel : MonoBehaviour
{
    public Image indicator;
    public ListEquipWeaponController listEquipWeaponController;

    public void Show(Vector3 position)
    {
        gameObject.SetActive(true);
        Vector3 newPosition = new Vector3(position.x, indicator.transform.position.y, indicator.transform.position.z);
        indicator.transform.position = newPosition;
        listEquipWeaponController.Show();
    }

    public void Show(Vector3 position, List<BaseWeaponInfor> weaponList)
    {
        // The list must be set first, because the controller's Show does nothing while its list is
        // null.
        listEquipWeaponController.WeaponList = weaponList;
        Show(position);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
