/*
 * Contract for fetching one page of rows, either from filter parameters or from binding
 * parameters.
 */
using System.Data;

using SysFramework.Tools.SysGridView2.Model;

namespace SysFramework.Tools.SysGridView2.Model
{
    public interface IDataPageRetriever
    {
        DataTable SupplyPageOfData(int lowerPageBoundary, int rowsPerPage, FilterParams p_Filterparams);
        DataTable SupplyPageOfData(int lowerPageBoundary, int rowsPerPage, SuperGridBindingParams p_bindingParams);
    }
}
