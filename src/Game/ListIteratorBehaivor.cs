using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>
    /// Hands out the objects of a pool in turn, preferring those that are not in use.
    /// </summary>
    public class ListIteratorBehaivor<T> where T : Component
    {
        public List<T> list;

        private int index = -1;

        public ListIteratorBehaivor(List<T> list)
        {
            this.list = list;
        }

        /// <summary>
        /// From where it stopped, the next item whose object is inactive, else the next in turn.
        /// </summary>
        public T nextInactive
        {
            get
            {
                for (int i = 1; i <= list.Count; i++)
                {
                    int next = (index + i) % list.Count;
                    if (!list[next].gameObject.activeSelf)
                    {
                        index = next;
                        return list[index];
                    }
                }
                index = (index + 1) % list.Count;
                return list[index];
            }
        }
    }
}
