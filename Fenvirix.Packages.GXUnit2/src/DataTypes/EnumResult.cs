/*
 * Three outcome values, OK, FAILED and NOTEXECUTED; OK is 0 and therefore the default.
 */
namespace Fenvirix.Packages.GXUnit2.DataTypes
{
    public enum EnumResult { OK, FAILED, NOTEXECUTED}
}
