using System.Collections.Generic;
using System.Data;

namespace SysFramework.Tools.SysGridView2.Model
{
    /// <summary>
    /// Keeps the two latest pages of rows that the retriever supplied, and asks it for the page
    /// that holds a row when neither has it.
    /// </summary>
    public class Cache
    {
        private struct DataPage
        {
            public int LowestIndex;
            public DataTable Table;
        }

        private readonly IDataPageRetriever m_dataSupply;
        private readonly int m_rowsPerPage;
        private readonly List<DataPage> m_Pages = new List<DataPage>();

        public Cache(IDataPageRetriever p_dataSupplier, int p_rowsPerPage, SuperGridBindingParams p_bindingParams)
        {
            m_dataSupply = p_dataSupplier;
            m_rowsPerPage = p_rowsPerPage;
        }

        /// <summary>
        /// Returns the row at rowIndex, or null when the retriever supplied no table or too few
        /// rows. A query with IsFilterApplied set drops the pages kept so far.
        /// </summary>
        public DataRow RetrieveRow(int rowIndex, SuperGridBindingParams p_bindingParams)
        {
            if (p_bindingParams.m_objFilterParams != null && p_bindingParams.m_objFilterParams.IsFilterApplied)
            {
                m_Pages.Clear();
            }

            int lowerPageBoundary = rowIndex / m_rowsPerPage * m_rowsPerPage;
            DataPage page = m_Pages.Find(p => p.LowestIndex == lowerPageBoundary);
            if (page.Table == null)
            {
                page.LowestIndex = lowerPageBoundary;
                page.Table = m_dataSupply.SupplyPageOfData(lowerPageBoundary, m_rowsPerPage, p_bindingParams);
                if (page.Table == null)
                {
                    return null;
                }
                if (m_Pages.Count == 2)
                {
                    m_Pages.RemoveAt(0);
                }
                m_Pages.Add(page);
            }

            int pageRowIndex = rowIndex - lowerPageBoundary;
            return pageRowIndex < page.Table.Rows.Count ? page.Table.Rows[pageRowIndex] : null;
        }
    }
}
