/*
 * Renders a report template with a model object to a string, optionally through a template key.
 */
using System.Threading.Tasks;

namespace Garsania.Reporting
{
    public interface ITemplatingEngine
    {
        Task<string> RenderTemplateToString(ReportTemplate template, object model);
        Task<string> RenderTemplateToString(ReportTemplate template, string templateKey, object model);
    }
}
