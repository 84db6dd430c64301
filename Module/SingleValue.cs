/*
 * Stores one value of type T with an enabled flag and min and max bounds, all plain properties.
 */
using System;

namespace Module
{
    [Serializable]
    class SingleValue<T>
    {
        private bool enabled = true;

        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }
        private T value;

        public T Value
        {
            get { return value; }
            // Stored as given; nothing here checks it against Min or Max.
            set { this.value = value; }
        }
        private T min;

        public T Min
        {
            get { return min; }
            set { min = value; }
        }
        private T max;

        public T Max
        {
            get { return max; }
            set { max = value; }
        }
    }
}
