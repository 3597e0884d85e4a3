/*
 * Lazily creates one Factory on the first getInstance call and hands out the IGXComponent
 * implementation by delegating to GXComponentController's own getInstance.
 */
using Fenvirix.Packages.GXUnit2.GXComponent;

namespace Fenvirix.Packages.GXUnit2
{
    public class Factory
    {

        private static Factory instance = null;

        public static Factory getInstance()
        {
            if (instance == null)
                instance = new Factory();
            return instance;
        } 

        public IGXComponent getIGXComponent()
        {
            return GXComponentController.getInstance();
        }

        /// <summary>
        /// Private, so getInstance is the only way to obtain a Factory.
        /// </summary>
        private Factory() {

        }
    }
}
