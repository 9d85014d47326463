/*
 * Resolves a template instruction into a document. It loads the referenced template and its bytes,
 * builds a fresh scope anchored at the current configuration item, runs the generating script and
 * then processes the template.
 */
using Aspose.Words;
using ZENSANIA.DataTransfer.DTO.Common;
using ZENSANIA.LeegooBuilder.Common.CommonTypes.Documents;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model;
using ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Util;
using Environment = ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Model.Environment;

namespace ZENSANIA.LeegooBuilder.Server.BusinessLayer.DocumentGeneration.Processing;

public class TemplateSolver
{
    private readonly DocumentCreatorRepository _repository;
    private readonly TemplateProcessor _templateProcessor;

    public TemplateSolver(DocumentCreatorRepository repository, TemplateProcessor templateProcessor)
    {
        _repository = repository;
        _templateProcessor = templateProcessor;
    }

    public Result<Document> Resolve(LogNode log, Environment env, Scope scope, TemplateInstruction ins)
    {
        var (error, template) = _repository.LoadTemplate(ins.Data);
        if (error is not null) return error;
        byte[] data;
        (error, data) = _repository.LoadTemplateData(ins.Data);
        if (error is not null) return error;

        template.Data = new(data);
        // Starts from a clean copy of the scope whose EntryPoint is the current ConfigurationItem,
        // so the nested template begins where it was referenced.
        var scope2 = scope.CreateClean() with
        {
            CurrentTemplate = template,
            EntryPoint = scope.ConfigurationItem,
        };

        error = _templateProcessor.ExecuteOnDocumentGenerating(log, env, ref scope2, template, out var aborted);
        // A script abort yields an empty document instead of an error, so the outer generation
        // continues. Aborted is checked first because an abort also returns an Error.
        if (aborted) return new Ok<Document>(new Document());
        if (error is not null) return error;
        
        return _templateProcessor.Process(log, env, scope2, template);
    }
}
