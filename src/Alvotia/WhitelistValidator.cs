/*
 * Decides whether an item passes a list that acts as an allow list, or as a block list when
 * m_isWhitelist is false; a match found with Equals flips the default answer.
 */
namespace Alvotia {
    using System.Collections.Generic;

    public class WhitelistValidator<T> {
        public bool m_isWhitelist = true;
        public List<T> m_list;

        public bool IsWhitelisted(T item) {
            bool exists = !m_isWhitelist;
            int count = m_list.Count;
            for (int i = 0; i < count; i++) {
                if (item.Equals(m_list[i])) {
                    exists = !exists;
                    break;
                }
            }
            return exists;
        }
    }
}
