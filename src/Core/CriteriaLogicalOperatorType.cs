/*
 * Two values, AND and OR, for joining criteria logically.
 */
namespace Belsavel.Core
{
    public enum CriteriaLogicalOperatorType
    {
        AND,
        OR
    };
}
