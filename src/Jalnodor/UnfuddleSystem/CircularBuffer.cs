/*
 * A fixed-size ring buffer that keeps the most recent items. Once full, it overwrites the oldest
 * item, and the indexer returns items oldest first.
 */
namespace Jalnodor.UnfuddleSystem
{
    public class CircularBuffer<T>
    {
        private int _maxSize;
        private T[] _objBuffer;
        /// <summary>
        /// The next write slot; while the buffer is not full, it is also the count of stored items.
        /// </summary>
        private int _front;
        /// <summary>
        /// Set on the first wrap and cleared only by Clear; once it is set, Length stays at
        /// MaxSize.
        /// </summary>
        private bool _isFull;

        public CircularBuffer(int size)
        {
            _maxSize = size;
            _objBuffer = new T[_maxSize];
        }

        public int Length
        {
            get
            {
                if (_isFull)
                {
                    return _maxSize;
                }
                else
                {
                    return _front;
                }
            }
        }

        public int MaxSize
        {
            get
            {
                return _maxSize;
            }
        }

        public void Add(T obj)
        {
            _objBuffer[_front] = obj;
            _front += 1;
            if (_front == _maxSize)
            {
                _front = 0;
                _isFull = true;
            }
        }

        public T this[int i]
        {
            get
            {
                if (_isFull)
                {
                    // When full, _front points at the oldest item, so index 0 maps there; for
                    // example, with size 4 and front 1, i=3 becomes 4 and wraps to slot 0.
                    i += _front;
                    if (i >= _maxSize)
                    {
                        i -= _maxSize;
                    }
                }
                return _objBuffer[i];
            }
        }

        /// <summary>
        /// Makes buffer effetively empty, doesn't clear any references, those
        /// just get overwritten
        /// </summary>
        public void Clear()
        {
            _front = 0;
            _isFull = false;
        }
    }
}
