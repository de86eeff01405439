/*
 * Declares an empty class that shares its namespace's name and holds nothing.
 */
namespace ReportSystemDomain
{
    public class ReportSystemDomain
    {
    }
}
