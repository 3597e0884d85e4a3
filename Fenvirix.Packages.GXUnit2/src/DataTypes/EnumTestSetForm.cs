/*
 * Three test-set form values, NORMAL, ONLYUPTS and EMPTY; NORMAL, being 0, is the default.
 */
namespace Fenvirix.Packages.GXUnit2.DataTypes
{
   public enum EnumTestSetForm { NORMAL, ONLYUPTS, EMPTY }
   
}
