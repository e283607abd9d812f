/*
 * Groups three nested data shapes under TStorage_Model: PostStorageList entries, a PostStorage
 * wrapper that carries a list of them, and GetStorage records with an id, a name and an integer.
 * The outer class holds no state, so the nested types are created on their own, for example new
 * TStorage_Model.PostStorage(). Each string starts empty rather than null.
 */
using System.Collections.Generic;

namespace GarnoVio.Project.Model
{
    public class TStorage_Model
    {
        public TStorage_Model()
        {
        }

        public class PostStorageList
        {
            string _codUbic = "";
            /// <summary>
            /// Starts at 1234 rather than 0, so an entry whose active was never assigned still
            /// carries 1234.
            /// </summary>
            int _active = 1234;
            public PostStorageList()
            {
            }

            public string codUbic
            {
                get
                {
                    return this._codUbic;
                }
                set
                {
                    this._codUbic = value;
                }
            }


            public int active
            {
                get
                {
                    return this._active;
                }
                set
                {
                    this._active = value;
                }
            }
        }


        public class PostStorage
        {
            /// <summary>
            /// A public field with no initializer, so it stays null until a list is assigned, and
            /// code that adds entries must create the list first.
            /// </summary>
            public List<TStorage_Model.PostStorageList> storage;
            public PostStorage()
            {
            }
        }

        public class GetStorage
        {
            string _id = "";
            string _name = "";
            int _spActive = 1234;
            public GetStorage()
            {
            }

            public string id
            {
                get
                {
                    return this._id;
                }
                set
                {
                    this._id = value;
                }
            }

            public string name
            {
                get
                {
                    return this._name;
                }
                set
                {
                    this._name = value;
                }
            }

            public int spActive
            {
                get
                {
                    return this._spActive;
                }
                set
                {
                    this._spActive = value;
                }
            }
        }

        public void SetKey()
        {
        }

        public void GetKey()
        {
        }

        ~TStorage_Model()
        {
        }
    }
}
