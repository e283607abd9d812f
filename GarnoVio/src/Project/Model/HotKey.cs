/*
 * Describes hot-key assignments in two shapes. HotKeyAll is a flat row carrying both function and
 * module names. HotKeyGroup gathers HotKeyGroupDet rows, which omit the module fields, under one
 * module number and name.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
    public class HotKey
    {
        public HotKey()
        {

        }

        public class HotKeyAll
        {
            public HotKeyAll()
            {

            }

            public int id { get; set; }
            public string idKey { get; set; }
            public int idFunct { get; set; }
            /// <summary>
            /// This is spelled Module here but module in HotKeyGroup, so case-sensitive serializers
            /// emit different keys for the two.
            /// </summary>
            public int Module { get; set; }
            public string functionName { get; set; }
            public string moduleName { get; set; }

        }

        public class HotKeyGroup
        {
            public HotKeyGroup()
            {

            }

            public int module { get; set; }
            public string moduleName { get; set; }

            public List<HotKeyGroupDet> detail { get; set; }

            


        }

        public class HotKeyGroupDet
        {
            public HotKeyGroupDet()
            {

            }

            public int id { get; set; }
            public string idKey { get; set; }
            public int idFunct { get; set; }
            public string functionName { get; set; }

        }
    }
}
