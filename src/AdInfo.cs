/*
 * Describes one saved template: its id, name, top character with its switch, the order switch and
 * its ad entries.
 */
using System.Collections.Generic;

namespace Obrimex
{
    public class AdInfo
    {
        public long id;
        public bool isOrder;
        public bool isTopChar;
        public string topChar;
        public string name;
        public List<AdData> adDatas;
    }
}
