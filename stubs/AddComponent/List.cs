// Stand-in for AddComponent.List: a UI list that instantiates its rows under itself and reports loads and selections; nothing is scrolled or drawn.
using UnityEngine;

namespace AddComponent
{
    public class List : MonoBehaviour
    {
        public delegate void OnItemLoadedHandler(ListItemBase item);
        public delegate void OnItemSelectedHandler(ListItemBase item);

        public OnItemLoadedHandler onItemLoaded;
        public OnItemSelectedHandler onItemSelected;

        private readonly System.Collections.Generic.List<ListItemBase> items = new System.Collections.Generic.List<ListItemBase>();

        /// <summary>
        /// Instantiates count rows from the prefab under this list, active, with Index 0..count-1,
        /// and raises onItemLoaded for each.
        /// </summary>
        public void Create(int count, ListItemBase prefab)
        {
            for (int i = 0; i < count; i++)
            {
                ListItemBase item = Instantiate(prefab, transform);
                item.gameObject.SetActive(true);
                item.Index = i;
                items.Add(item);

                if (onItemLoaded != null)
                {
                    onItemLoaded(item);
                }
            }
        }

        /// <summary>Destroys every row made by Create.</summary>
        public void Destroy()
        {
            foreach (ListItemBase item in items)
            {
                if (item != null)
                {
                    Object.Destroy(item.gameObject);
                }
            }
            items.Clear();
        }

        /// <summary>Selects the row at index (what a tap on that row does): raises onItemSelected.</summary>
        public void SelectItem(int index)
        {
            if (index < 0 || index >= items.Count || items[index] == null)
            {
                return;
            }

            if (onItemSelected != null)
            {
                onItemSelected(items[index]);
            }
        }

        /// <summary>Raises onItemLoaded again for every live row.</summary>
        public void NotifyDataSetChange()
        {
            foreach (ListItemBase item in items.ToArray())
            {
                if (item != null && onItemLoaded != null)
                {
                    onItemLoaded(item);
                }
            }
        }

        /// <summary>Nothing is scrolled, so there is nothing to centre.</summary>
        public void CenterOnItem(int index)
        {
        }
    }
}
