/*
 * Depth-of-market row actions, numbered 1 to 3; zero names no member.
 */
namespace PRILEDEX
{
    public enum E_DOMOperation
    {
        DOMInsert = 1,
        DOMUpdate = 2,
        DOMDelete = 3
    }
}
