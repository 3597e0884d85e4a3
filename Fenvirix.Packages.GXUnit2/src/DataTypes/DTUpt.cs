/*
 * Value pair of an integer id and a description, set only by the constructor and read back through
 * getter methods.
 */
namespace Fenvirix.Packages.GXUnit2.DataTypes{
    public struct DTUpt {

        private int UPTId;
        private string UPTDescription;

        public DTUpt(int id, string description){
            this.UPTId = id;
            this.UPTDescription = description;
        }

        public int getUPTId(){
            return this.UPTId;
        }

        public string getUPTDescription(){
            return this.UPTDescription;
        }

    }
}
