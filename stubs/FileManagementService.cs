// Stand-in for the GALREVAN file management service: files are written into a local folder.
using GALREVAN.FileManagementService.Common;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;
using Microsoft.AspNetCore.Http;

namespace GALREVAN.FileManagementService.Entities
{
    public class FileMetadata
    {
        public string AbsoluteUri { get; set; }
    }

    public class FileEntity
    {
        public string Name { get; set; }
        public FileMetadata FileMetadataObject { get; set; }
    }
}

namespace GALREVAN.FileManagementService.Common
{
    public enum FileTypeEnum
    {
        Other,
        Image,
        Document
    }

    public static class FileUtils
    {
        public static FileTypeEnum GetFileType(string fileName) => Path.GetExtension(fileName).ToLowerInvariant() switch
        {
            ".jpg" or ".jpeg" or ".png" or ".gif" or ".webp" => FileTypeEnum.Image,
            ".pdf" or ".txt" or ".doc" or ".docx" or ".xls" or ".xlsx" => FileTypeEnum.Document,
            _ => FileTypeEnum.Other
        };
    }

    public static class FileExtensions
    {
        public static FileEntity ConvertIFormFileToFileEntity(IFormFile formFile, Guid applicationId, RequestUser actor) =>
            new FileEntity { Name = formFile.FileName };
    }
}

namespace GALREVAN.FileManagementService.Business
{
    public interface IFileValidator
    {
        Task ValidFile(IFormFile formFile);
    }

    public class FileValidator : IFileValidator
    {
        public Task ValidFile(IFormFile formFile)
        {
            if (FileUtils.GetFileType(formFile.FileName) == FileTypeEnum.Other || formFile.Length > 10_000_000)
            {
                throw new ArgumentException("InvalidFile");
            }
            return Task.CompletedTask;
        }
    }

    public interface IFileService
    {
        Task<FileEntity> UploadAsync(Guid applicationId, FileEntity file, IFormFile formFile, RequestUser actor);
    }

    public class LocalFileService(string folder) : IFileService
    {
        public async Task<FileEntity> UploadAsync(Guid applicationId, FileEntity file, IFormFile formFile, RequestUser actor)
        {
            var name = Guid.NewGuid().ToString("N") + Path.GetExtension(file.Name);
            await using var stream = File.Create(Path.Combine(folder, name));
            await formFile.CopyToAsync(stream);
            file.FileMetadataObject = new FileMetadata { AbsoluteUri = "/uploads/" + name };
            return file;
        }
    }
}
