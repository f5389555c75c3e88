/*
 * Holds a node Excel import request: the uploaded file and its type string.
 */
using Microsoft.AspNetCore.Http;

namespace GALREVAN.ProductTraceability.Business.Models.NodeRequestImport;

public class NodeRequestImportExcelModel
{
    public IFormFile File { get; set; }

    public string Type { get; set; }
}
