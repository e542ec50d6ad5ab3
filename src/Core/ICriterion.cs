/*
 * A test of whether an entity of type T meets a criterion.
 */
namespace Belsavel.Core
{
    public interface ICriterion<T>
    {
        bool IsCriterionMet(T entity);
    }
}
