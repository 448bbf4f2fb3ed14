/*
 * Holds one captured image's record: a sequence number, a file name, a creation time and a key.
 * FrmMain keeps a list of these, converts it into the grid's table, and finds entries again by key
 * when rows are deleted.
 */
namespace Talsanix.CmCapture
{
    using System;

    class FileModel
    {
        private int _Id;
        private string _Name;
        private DateTime _Created;
        private string _key;

        public FileModel(int Id,string Name,DateTime Created,string key)
        {
            this.Id = Id;
            this.Name = Name;
            this.Created = Created;
            this.key = key;
        }


        public int Id
        {
            get { return _Id; }
            set { _Id = value; }
        }


        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }


        public DateTime Created
        {
            get { return _Created; }
            set { _Created = value; }
        }


        public string key
        {
            get { return _key; }
            set { _key = value; }
        }
    }
}
