// Stand-in for AddComponent.ListItemBase: one row of the recycling UI list, knowing its position in the list.
using UnityEngine;

namespace AddComponent
{
    public class ListItemBase : MonoBehaviour
    {
        /// <summary>The row's position in the list, set by <see cref="List.Create"/>.</summary>
        public int Index { get; set; }

        /// <summary>What a tap on the row does (a row's Button is wired to it): selects it in its list.</summary>
        public void Select()
        {
            GetComponentInParent<List>().SelectItem(Index);
        }
    }
}
