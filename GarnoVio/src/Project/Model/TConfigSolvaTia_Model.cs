/*
 * Holds a single URL string through the url property; SetKey and the finalizer have empty bodies
 * and change nothing.
 */
using System;

namespace GarnoVio.Project.Model
{
    public class TConfigSolvaTia_Model
    {
        private String _Url;

        public TConfigSolvaTia_Model()
        {

        }

        public String url
        {
            get { return _Url; }
            set { _Url = value; }
        }

        public void SetKey()
        {

        }
        ~TConfigSolvaTia_Model()
        {

        }
    }
}
