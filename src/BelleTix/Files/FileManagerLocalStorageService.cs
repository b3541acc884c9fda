/*
 * Stores tenant branding images and documents on the server's local disk and finds them again as
 * disk paths or public URLs. Guid-keyed files sit in a subfolder named after the tenant id, with
 * the file kind as the name stem. Int-keyed images sit together in one folder, with the tenant
 * number added to the stem. Saving first deletes files with the same stem, because each lookup
 * takes the first file whose name before its first dot matches case-insensitively. Lookups fall
 * back to a fixed GUID-named folder and return null on failure; saves return the exception message
 * on failure.
 */
using ISOMSightRepositories.Utils;
using IBelleTix.Files;
using SOMSightModels.Files;
using SOMSightModels.SAMLive;
using SOMSightModels.Utils;
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace BelleTix.Files
{
    public class FileManagerLocalStorageService : IFileManagerLocalStorageService
    {
        #region Constants

        /// <summary>
        /// Stems without extension. A saved file keeps the uploaded extension, so the main logo may
        /// be stored as main_logo.png or main_logo.svg and still match.
        /// </summary>
        private const string TENANT_MAIN_LOGO_NAME = "main_logo";
        private const string TENANT_SECONDARY_LOGO_NAME = "secondary_logo";
        private const string TENANT_FAVICON_NAME = "favicon";
        /// <summary>
        /// Callers add "_" plus a language id to this and the next three stems, so "en" gives
        /// samlive_manual_en.
        /// </summary>
        private const string TENANT_SAM360_MANUAL_NAME = "sam360_manual";
        private const string TENANT_SAMLIVE_MANUAL_NAME = "samlive_manual";
        private const string TENANT_TERMSANDCONDITIONS = "terms_and_conditions";
        private const string TENANT_DATAPROTECTION = "privacy_data_protection";
        /// <summary>
        /// The module id is added with no separator, so module 3 is stored and looked up as
        /// module3.
        /// </summary>
        private const string TENANT_MODULE_NAME = "module";
        /// <summary>
        /// Passed to the provider to choose the folder that the int-keyed image save and lookup
        /// use.
        /// </summary>
        private const string IMAGES_URL = "Images";

        #endregion

        #region Utilities
        /// <summary>
        /// Supplies the storage folder name that sits under pServerPath in every Guid-keyed path.
        /// It is asked again for each path and not cached.
        /// </summary>
        private readonly ISAM360Provider SAM360Provider;
        /// <summary>
        /// Maps a subdomain to the public base URL for images. Only the URL lookups use it.
        /// </summary>
        private readonly IConfigUtility ConfigUtility;

        public FileManagerLocalStorageService(
            ISAM360Provider pSAM360Provider,
            IConfigUtility pConfigUtility)
        {
            SAM360Provider = pSAM360Provider;
            ConfigUtility = pConfigUtility;
        }
        #endregion

        #region Implementation

        /// <summary>
        /// Returns a disk path, not a URL, or null when neither the tenant folder nor the fallback
        /// folder holds a main_logo file.
        /// </summary>
        public async Task<string> GetTenantMainLogoPathAsync(Guid pTenantId, string pServerPath)
        {
            return await Task.Run(() =>
            {
                return GetFilePath(pTenantId, pServerPath, TENANT_MAIN_LOGO_NAME);
            });
        }

        public async Task<string> GetTenantMainLogoUrlAsync(Guid pTenantId, string pServerPath, string subdomain)
        {
            return await GetFileUrlAsync(pTenantId, pServerPath, TENANT_MAIN_LOGO_NAME, subdomain);
        }

        /// <summary>
        /// The blocking twin of the async lookup above. It resolves the same way, for callers that
        /// can't await.
        /// </summary>
        public string GetTenantMainLogoUrl(Guid pTenantId, string pServerPath, string subdomain)
        {
            return GetFileUrl(pTenantId, pServerPath, TENANT_MAIN_LOGO_NAME, subdomain);
        }

        public async Task<string> GetTenantSecondaryLogoUrlAsync(Guid pTenantId, string pServerPath, string subdomain)
        {
            return await GetFileUrlAsync(pTenantId, pServerPath, TENANT_SECONDARY_LOGO_NAME, subdomain);
        }

        public string GetTenantSecondaryLogoUrl(Guid pTenantId, string pServerPath, string subdomain)
        {
            return GetFileUrl(pTenantId, pServerPath, TENANT_SECONDARY_LOGO_NAME, subdomain);
        }

        public async Task<string> GetTenantFaviconUrlAsync(Guid pTenantId, string pServerPath, string subdomain)
        {
            return await GetFileUrlAsync(pTenantId, pServerPath, TENANT_FAVICON_NAME, subdomain);
        }

        public string GetTenantFaviconUrl(Guid pTenantId, string pServerPath, string subdomain)
        {
            return GetFileUrl(pTenantId, pServerPath, TENANT_FAVICON_NAME, subdomain);
        }

        /// <summary>
        /// Resolves to null on success or to the exception text on failure, so callers must test
        /// the string rather than catch.
        /// </summary>
        public async Task<string> SaveTenantMainLogoAsync(Guid pTenantId, string pServerPath, FileDTO pFile)
        {
            return await SaveFile(pTenantId, pServerPath, pFile, TENANT_MAIN_LOGO_NAME);
        }

        public async Task<string> SaveTenantSecondaryLogoAsync(Guid pTenantId, string pServerPath, FileDTO pFile)
        {
            return await SaveFile(pTenantId, pServerPath, pFile, TENANT_SECONDARY_LOGO_NAME);
        }

        public async Task<string> SaveTenantFaviconAsync(Guid pTenantId, string pServerPath, FileDTO pFile)
        {
            return await SaveFile(pTenantId, pServerPath, pFile, TENANT_FAVICON_NAME);
        }

        /// <summary>
        /// Guid-keyed save. The target path is
        /// &lt;server&gt;&lt;folder&gt;/&lt;tenantId&gt;/&lt;stem&gt;&lt;ext&gt;, and the new file
        /// replaces every earlier file with that stem.
        /// </summary>
        private async Task<string> SaveFile(Guid pTenantId, string pServerPath, FileDTO pFile, string pFileName)
        {
            return await Task.Run(new Func<string>
            (() =>
            {
                try
                {
                    // Includes the dot, e.g. ".png". It is empty when the uploaded name has no
                    // extension, and the file is then saved under the bare stem.
                    string vFileExtension = Path.GetExtension(pFile.FileName);
                    string vTenantLogosFolder = SAM360Provider.GetLocalStorageLogosFolder();
                    // Paths are plain string joins, so pServerPath must end with a separator. With
                    // "C:/site/" and a folder "Logos", the file becomes
                    // C:/site/Logos/<tenantId>/main_logo.png.
                    string vLogosSubFolder = String.Format("{0}{1}/", pServerPath, vTenantLogosFolder);
                    string vTenantSubFolder = String.Format("{0}{1}/{2}/", pServerPath, vTenantLogosFolder, pTenantId);
                    string vFilePath = String.Format("{0}{1}/{2}/{3}{4}", pServerPath, vTenantLogosFolder, pTenantId, pFileName, vFileExtension);

                    // Both folders must exist before the tenant folder is listed and the new file
                    // is created.
                    if (!Directory.Exists(vLogosSubFolder))
                    {
                        Directory.CreateDirectory(vLogosSubFolder);
                    }
                    if (!Directory.Exists(vTenantSubFolder))
                    {
                        Directory.CreateDirectory(vTenantSubFolder);
                    }
                    // Deletes same-stem files of any extension, so uploading main_logo.jpg over
                    // main_logo.png removes the png. Without this, a lookup could return the older
                    // file. "MAIN_LOGO.old.png" also matches, since only the part before the first
                    // dot counts and case is ignored.
                    foreach (FileInfo vOldFile in new DirectoryInfo(vTenantSubFolder).GetFiles().Where(x => x.Name.Split('.')[0].ToUpper().Equals(pFileName.ToUpper())))
                    {
                        vOldFile.Delete();
                    }

                    // File.Create overwrites a file at the same path, which covers a re-upload
                    // with an unchanged extension.
                    using (FileStream vFileStream = File.Create(vFilePath))
                    {
                        // Rewinds in case the stream was already read. A stream that can't seek
                        // throws here, and the catch reports it.
                        pFile.InputStream.Seek(0, SeekOrigin.Begin);
                        pFile.InputStream.CopyTo(vFileStream);
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    // Old files may already be deleted when the failure happens, so a failed save
                    // can leave the tenant with no file of this kind.
                    return ex.Message;
                }
            }));
        }

        /// <summary>
        /// Int-keyed save. All tenants share one folder, and the tenant number is added to the
        /// stem, e.g. "banner", tenant 42 and ".png" give
        /// &lt;server&gt;&lt;folder&gt;/banner42.png.
        /// </summary>
        private async Task<string> SaveFile(int pTenantId, string pServerPath, FileDTO pFile, string pFileName, string LocalStorageFolder)
        {
            return await Task.Run(new Func<string>
            (() =>
            {
                try
                {
                    string vFileExtension = Path.GetExtension(pFile.FileName);
                    string vTenantLogosFolder = LocalStorageFolder;
                    string vLogosSubFolder = String.Format("{0}{1}/", pServerPath, vTenantLogosFolder);
                    string vTenantSubFolder = String.Format("{0}{1}/", pServerPath, vTenantLogosFolder);
                    string vFilePath = String.Format("{0}{1}/{2}{3}{4}", pServerPath, vTenantLogosFolder, pFileName, pTenantId, vFileExtension);

                    if (!Directory.Exists(vLogosSubFolder))
                    {
                        Directory.CreateDirectory(vLogosSubFolder);
                    }
                    if (!Directory.Exists(vTenantSubFolder))
                    {
                        Directory.CreateDirectory(vTenantSubFolder);
                    }
                    // The stem must equal name plus tenant exactly. Saving "banner" for tenant 4
                    // matches stem "banner4", so banner42.png is not deleted.
                    foreach (FileInfo vOldFile in new DirectoryInfo(vTenantSubFolder).GetFiles().Where(x => x.Name.Split('.')[0].ToUpper().Equals((pFileName + pTenantId).ToUpper())))
                    {
                        vOldFile.Delete();
                    }

                    using (FileStream vFileStream = File.Create(vFilePath))
                    {
                        pFile.InputStream.Seek(0, SeekOrigin.Begin);
                        pFile.InputStream.CopyTo(vFileStream);
                    }

                    return null;
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }));
        }

        /// <summary>
        /// Int-keyed URL lookup that pairs with the int-keyed save. A hit in the shared folder
        /// wins, then the fixed fallback folder inside it is tried.
        /// </summary>
        private async Task<string> GetFileUrlAsync(int pTenantId, string pServerPath, string pFileName, string subdomain, string LocalStorageFolder)
        {
            return await Task.Run(new Func<string>
            (() =>
            {
                try
                {
                    // The base URL depends on the subdomain; the disk folder does not.
                    string vSiteBasePath = ConfigUtility.GetSiteBasePathImages(subdomain);
                    string vTenantLogosSubFolder = String.Format("{0}{1}/",
                        pServerPath,
                        LocalStorageFolder);
                    string vTenantLogoUrl = String.Format("{0}{1}/",
                        vSiteBasePath,
                        LocalStorageFolder);

                    // There is no existence check here. If the folder is missing, GetFiles throws,
                    // and the catch returns null without trying the fallback.
                    DirectoryInfo vTenantLogosSubFolderInfo = new DirectoryInfo(vTenantLogosSubFolder);
                    // Any extension is stripped from the requested name before the tenant number
                    // is added, so "banner.jpg" for tenant 42 matches banner42.png.
                    FileInfo vTenantFile = vTenantLogosSubFolderInfo.GetFiles()
                        .FirstOrDefault(x => x.Name.Split('.')[0].ToUpper().Equals((pFileName.Split('.')[0] + pTenantId).ToUpper()));

                    if (vTenantFile != null)
                    {
                        return vTenantLogoUrl + vTenantFile.Name;
                    }

                    string vGenericLogosSubFolder = String.Format("{0}{1}/{2}/",
                        pServerPath,
                        LocalStorageFolder,
                        "25DA64D7-DBC6-4890-AD02-3A54E62A3CFB");
                    string vGenericLogoUrl = String.Format("{0}{1}/{2}/",
                        vSiteBasePath,
                        LocalStorageFolder,
                        "25DA64D7-DBC6-4890-AD02-3A54E62A3CFB");

                    DirectoryInfo vGenericLogosSubFolderInfo = new DirectoryInfo(vGenericLogosSubFolder);
                    // The fallback match uses the whole requested name with no tenant number, and
                    // only the stored file's extension is ignored.
                    FileInfo vGenericFile = vGenericLogosSubFolderInfo.GetFiles()
                        .FirstOrDefault(x => x.Name.Split('.')[0].ToUpper().Equals(pFileName.ToUpper()));

                    if (vGenericFile != null)
                    {
                        return vGenericLogoUrl + vGenericFile.Name;
                    }

                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }));
        }

        /// <summary>
        /// Guid-keyed URL lookup. The disk folder and the URL folder are built side by side, so a
        /// file found on disk maps to the same relative place under the site base URL.
        /// </summary>
        private async Task<string> GetFileUrlAsync(Guid pTenantId, string pServerPath, string pFileName, string subdomain)
        {
            return await Task.Run(new Func<string>
            (() =>
            {
                try
                {
                    string vSiteBasePath = ConfigUtility.GetSiteBasePathImages(subdomain);
                    string vTenantLogosSubFolder = String.Format("{0}{1}/{2}/",
                        pServerPath,
                        SAM360Provider.GetLocalStorageLogosFolder(),
                        pTenantId);
                    string vTenantLogoUrl = String.Format("{0}{1}/{2}/",
                        vSiteBasePath,
                        SAM360Provider.GetLocalStorageLogosFolder(),
                        pTenantId);

                    DirectoryInfo vTenantLogosSubFolderInfo = new DirectoryInfo(vTenantLogosSubFolder);
                    // A missing tenant folder counts as empty, so the fallback is still tried.
                    FileInfo vTenantFile = (vTenantLogosSubFolderInfo.Exists ? vTenantLogosSubFolderInfo.GetFiles() : new FileInfo[0])
                        .FirstOrDefault(x => x.Name.Split('.')[0].ToUpper().Equals(pFileName.ToUpper()));

                    if (vTenantFile != null)
                    {
                        return vTenantLogoUrl + vTenantFile.Name;
                    }

                    // The fallback sits beside the tenant folders. If it is missing, GetFiles
                    // throws and the catch returns null.
                    string vGenericLogosSubFolder = String.Format("{0}{1}/{2}/",
                        pServerPath,
                        SAM360Provider.GetLocalStorageLogosFolder(),
                        "25DA64D7-DBC6-4890-AD02-3A54E62A3CFB");
                    string vGenericLogoUrl = String.Format("{0}{1}/{2}/",
                        vSiteBasePath,
                        SAM360Provider.GetLocalStorageLogosFolder(),
                        "25DA64D7-DBC6-4890-AD02-3A54E62A3CFB");

                    DirectoryInfo vGenericLogosSubFolderInfo = new DirectoryInfo(vGenericLogosSubFolder);
                    FileInfo vGenericFile = vGenericLogosSubFolderInfo.GetFiles()
                        .FirstOrDefault(x => x.Name.Split('.')[0].ToUpper().Equals(pFileName.ToUpper()));

                    if (vGenericFile != null)
                    {
                        return vGenericLogoUrl + vGenericFile.Name;
                    }

                    // Null means neither folder had a file with this stem.
                    return null;
                }
                catch (Exception)
                {
                    return null;
                }
            }));
        }

        /// <summary>
        /// Blocking form of the Guid-keyed URL lookup, with the same order: tenant folder first,
        /// then the fixed fallback folder.
        /// </summary>
        private string GetFileUrl(Guid pTenantId, string pServerPath, string pFileName, string subdomain)
        {
            try
            {
                string vSiteBasePath = ConfigUtility.GetSiteBasePathImages(subdomain);
                string vTenantLogosSubFolder = String.Format("{0}{1}/{2}/",
                    pServerPath,
                    SAM360Provider.GetLocalStorageLogosFolder(),
                    pTenantId);
                string vTenantLogoUrl = String.Format("{0}{1}/{2}/",
                    vSiteBasePath,
                    SAM360Provider.GetLocalStorageLogosFolder(),
                    pTenantId);

                DirectoryInfo vTenantLogosSubFolderInfo = new DirectoryInfo(vTenantLogosSubFolder);
                FileInfo vTenantFile = (vTenantLogosSubFolderInfo.Exists ? vTenantLogosSubFolderInfo.GetFiles() : new FileInfo[0])
                    .FirstOrDefault(x => x.Name.Split('.')[0].ToUpper().Equals(pFileName.ToUpper()));

                if (vTenantFile != null)
                {
                    return vTenantLogoUrl + vTenantFile.Name;
                }

                string vGenericLogosSubFolder = String.Format("{0}{1}/{2}/",
                    pServerPath,
                    SAM360Provider.GetLocalStorageLogosFolder(),
                    "25DA64D7-DBC6-4890-AD02-3A54E62A3CFB");
                string vGenericLogoUrl = String.Format("{0}{1}/{2}/",
                    vSiteBasePath,
                    SAM360Provider.GetLocalStorageLogosFolder(),
                    "25DA64D7-DBC6-4890-AD02-3A54E62A3CFB");

                DirectoryInfo vGenericLogosSubFolderInfo = new DirectoryInfo(vGenericLogosSubFolder);
                FileInfo vGenericFile = vGenericLogosSubFolderInfo.GetFiles()
                    .FirstOrDefault(x => x.Name.Split('.')[0].ToUpper().Equals(pFileName.ToUpper()));

                if (vGenericFile != null)
                {
                    return vGenericLogoUrl + vGenericFile.Name;
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Same search as the Guid-keyed URL lookup, but it returns a disk path for serving
        /// downloads instead of a URL.
        /// </summary>
        private string GetFilePath(Guid pTenantId, string pServerPath, string pFileName)
        {
            try
            {
                string vTenantLogosSubFolder = String.Format("{0}{1}/{2}/",
                    pServerPath,
                    SAM360Provider.GetLocalStorageLogosFolder(),
                    pTenantId);

                DirectoryInfo vTenantLogosSubFolderInfo = new DirectoryInfo(vTenantLogosSubFolder);
                FileInfo vTenantFile = (vTenantLogosSubFolderInfo.Exists ? vTenantLogosSubFolderInfo.GetFiles() : new FileInfo[0])
                    .FirstOrDefault(x => x.Name.Split('.')[0].ToUpper().Equals(pFileName.ToUpper()));

                if (vTenantFile != null)
                {
                    // The real file name carries the stored extension, which the download methods
                    // need to pick a content type.
                    return vTenantLogosSubFolder + vTenantFile.Name;
                }

                string vGenericLogosSubFolder = String.Format("{0}{1}/{2}/",
                    pServerPath,
                    SAM360Provider.GetLocalStorageLogosFolder(),
                    "25DA64D7-DBC6-4890-AD02-3A54E62A3CFB");

                DirectoryInfo vGenericLogosSubFolderInfo = new DirectoryInfo(vGenericLogosSubFolder);
                FileInfo vGenericFile = vGenericLogosSubFolderInfo.GetFiles()
                    .FirstOrDefault(x => x.Name.Split('.')[0].ToUpper().Equals(pFileName.ToUpper()));

                if (vGenericFile != null)
                {
                    return vGenericLogosSubFolder + vGenericFile.Name;
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Packs the manual's disk path, download name and content type into a DTO. The DTO is
        /// returned even when no file was found.
        /// </summary>
        public async Task<DownloadFileDTO> GetMyPlatformManualByTenantAsync(Guid pTenantId, int pMyPlatformId, string pServerPath, string LanguageId)
        {
            return await Task.Run(new Func<DownloadFileDTO>
            (() =>
            {
                DownloadFileDTO vDownloadFile = new DownloadFileDTO();

                // A platform id other than 1 or 2 leaves this empty, and the DTO then has an empty
                // path.
                string vFilePath = "";

                //SAM Live
                if (pMyPlatformId == 1)
                {
                    // Language id "en" looks up samlive_manual_en.* in the tenant folder, then in
                    // the fallback folder.
                    vFilePath = GetFilePath(pTenantId, pServerPath, TENANT_SAMLIVE_MANUAL_NAME + "_" + LanguageId);
                }

                //SAM360
                else if (pMyPlatformId == 2)
                {
                    vFilePath = GetFilePath(pTenantId, pServerPath, TENANT_SAM360_MANUAL_NAME + "_" + LanguageId);
                }

                vDownloadFile.FilePath = vFilePath;
                // The name shown to the user comes from the SAMLiveManualFileName setting whatever
                // the platform, not from the stored file.
                vDownloadFile.FileName = ConfigurationManager.AppSettings["SAMLiveManualFileName"].ToString();
                // The content type follows the stored extension. The null check is needed because
                // the lookup returns null when nothing matches.
                vDownloadFile.ContentType = MimeMapping.GetMimeMapping(vFilePath ?? "");

                return vDownloadFile;
            }));
        }

        /// <summary>
        /// Same DTO pattern for terms and conditions: the stem plus "_" plus language, then the
        /// name from the TermsAndConditionsFileName setting.
        /// </summary>
        public async Task<DownloadFileDTO> GetTermsAndConditionsByTenantAndLaguageAsync(Guid pTenantId, string pServerPath, string LanguageID)
        {
            return await Task.Run(new Func<DownloadFileDTO>
            (() =>
            {
                DownloadFileDTO vDownloadFile = new DownloadFileDTO();

                string vFilePath = GetFilePath(pTenantId, pServerPath, TENANT_TERMSANDCONDITIONS + "_" + LanguageID);

                vDownloadFile.FilePath = vFilePath;
                vDownloadFile.FileName = ConfigurationManager.AppSettings["TermsAndConditionsFileName"].ToString();
                vDownloadFile.ContentType = MimeMapping.GetMimeMapping(vFilePath ?? "");

                return vDownloadFile;
            }));
        }

        /// <summary>
        /// Same pattern for the data protection document, with its download name from the
        /// DataProtectionPolicyFileName setting.
        /// </summary>
        public async Task<DownloadFileDTO> GetDataProtectionByTenantAndLaguageAsync(Guid pTenantId, string pServerPath, string LanguageID)
        {
            return await Task.Run(new Func<DownloadFileDTO>
            (() =>
            {
                DownloadFileDTO vDownloadFile = new DownloadFileDTO();

                string vFilePath = GetFilePath(pTenantId, pServerPath, TENANT_DATAPROTECTION + "_" + LanguageID);

                vDownloadFile.FilePath = vFilePath;
                vDownloadFile.FileName = ConfigurationManager.AppSettings["DataProtectionPolicyFileName"].ToString();
                vDownloadFile.ContentType = MimeMapping.GetMimeMapping(vFilePath ?? "");

                return vDownloadFile;
            }));
        }

        /// <summary>
        /// Returns a URL, not a disk path, from the Guid-keyed URL lookup. Module 3 resolves
        /// module3.* in the tenant folder, then in the fallback folder.
        /// </summary>
        public async Task<string> GetTenantModuleLogoPathAsync(Guid pTenantId, int pModuleId, string pServerPath, string pSubdomain)
        {
            return await GetFileUrlAsync(pTenantId, pServerPath, TENANT_MODULE_NAME + pModuleId.ToString(), pSubdomain);
        }

        /// <summary>
        /// Saved with the same stem that the module lookup above searches for, so a re-upload
        /// replaces the earlier image.
        /// </summary>
        public async Task<string> SaveModuleImageAsync(Guid pTenantId, string pServerPath, FileDTO pFile, int pModuleId)
        {
            return await SaveFile(pTenantId, pServerPath, pFile, TENANT_MODULE_NAME + pModuleId.ToString());
        }

        public async Task<string> GetFileUrlRequestAsync(int pTenantId, string pServerPath, string imageName)
        {
            // The subdomain comes from the UrlWWW app setting, and the folder comes from the
            // provider called with the images name.
            var file = await GetFileUrlAsync(pTenantId, pServerPath, imageName, ConfigurationManager.AppSettings["UrlWWW"].ToString(), SAM360Provider.GetLocalStorageLogosFolder(IMAGES_URL));
            return file;
        }

        public async Task<string> SaveImageAsync(int pTenantId, string pServerPath, FileDTO pFile, string pImageName)
        {
            // Uses the same provider call as the request lookup above, so saved images land in the
            // folder that lookup searches.
            return await SaveFile(pTenantId, pServerPath, pFile, pImageName, SAM360Provider.GetLocalStorageLogosFolder(IMAGES_URL));
        }
        #endregion
    }
}
