/*
 * Tests the tenant service and the local-storage file manager against a temporary server folder
 * that is unique to each test instance. Tenant files live under Logos/ in a folder named by the
 * tenant id. When a tenant lacks a file, lookups fall back to the folder named by GenericFolder.
 * URLs combine the tenant's subdomain with a fixed domain, while generic images use a separate
 * host and an Images folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BelleTix;
using BelleTix.Files;
using BelleTix.Utils;
using SOMSightModels.Files;
using SOMSightModels.Tenant;
using SOMSightRepositories;
using SOMSightRepositories.Common;
using SOMSightRepositories.Utils;
using Xunit;

namespace SOMSight.Tests
{
    public class TenantTests
    {
        /// <summary>
        /// Folder name the file manager falls back to; the tests write generic files into it.
        /// </summary>
        private const string GenericFolder = "25DA64D7-DBC6-4890-AD02-3A54E62A3CFB";
        private readonly SOMSightContext context = TestDb.NewContext();
        private readonly FileManagerLocalStorageService files = new FileManagerLocalStorageService(new SAM360Provider(), new ConfigUtility());
        /// <summary>
        /// Ends with a slash because the tests build paths by string concatenation.
        /// </summary>
        private readonly string serverPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + "/";

        /// <summary>
        /// This helper hides System.IO.File inside the class, which is why other calls spell out
        /// System.IO.File.
        /// </summary>
        private static FileDTO File(string pName)
        {
            return new FileDTO { FileName = pName, InputStream = new MemoryStream(new byte[] { 1, 2, 3 }) };
        }

        private void AddGenericFiles(params string[] pNames)
        {
            Directory.CreateDirectory(serverPath + "Logos/" + GenericFolder);
            foreach (var _name in pNames)
            {
                System.IO.File.WriteAllText(serverPath + "Logos/" + GenericFolder + "/" + _name, "x");
            }
        }

        [Fact]
        public async Task TenantsAreCreatedFoundListedUpdatedAndSkinned()
        {
            var _service = new TenantService(new TenantRepository(context), new UnitOfWork(context), files);
            string _name = Guid.NewGuid().ToString("N");
            // TenantSubdomain holds two subdomains separated by "|", and lookups by either one
            // resolve to the same tenant.
            await _service.CreateAsync(new TenantDTO { Name = _name, TenantSubdomain = _name + "a|" + _name + "b", PrimaryColor = "#111" }, Guid.NewGuid());

            var _tenant = await _service.GetTenantBySubdomainAsync(_name + "b");
            Assert.Equal(_tenant.Id, _service.GetTenantBySubdomain(_name + "a").Id);
            Assert.Equal(_name, _service.GetTenantById(_tenant.Id).Name);
            Assert.Contains(await _service.GetAllAsync(), x => x.Id == _tenant.Id);
            // The upper-cased name still matches, so the name filter ignores case.
            var _filter = new FilterTenantDTO { Name = _name.ToUpper(), AllTenant = true };
            Assert.Equal(1, await _service.GetAllNumberOfItemsAsync(_filter));
            Assert.Equal(_tenant.Id, (await _service.GetAllAsync(_filter, 1, 10)).Single().Id);
            // A SelectedTenantId that does not match the tenant yields zero even though the name
            // matches.
            Assert.Equal(0, await _service.GetAllNumberOfItemsAsync(new FilterTenantDTO { Name = _name, SelectedTenantId = Guid.NewGuid() }));

            _tenant.PrimaryColor = "#222";
            await _service.UpdateTenant(_tenant, Guid.NewGuid());
            Assert.Equal("#222", (await _service.GetTenantByIdAsync(_tenant.Id)).PrimaryColor);

            // The logo is stored as main_logo with the uploaded file's extension.
            await files.SaveTenantMainLogoAsync(_tenant.Id, serverPath, File("logo.png"));
            AddGenericFiles("favicon.ico");
            var _skin = await _service.GetTenantSkinAsync(_tenant.Id, serverPath);
            // The skin builds URLs from the first subdomain; the favicon, missing for the tenant,
            // comes from the generic folder.
            Assert.Equal("http://" + _name + "a.somsight.example.com/Logos/" + _tenant.Id + "/main_logo.png", _skin.TenantMainLogoUrl);
            Assert.Equal("http://" + _name + "a.somsight.example.com/Logos/" + GenericFolder + "/favicon.ico", _service.GetTenantSkin(_tenant.Id, serverPath).TenantFaviconUrl);
            // No secondary logo exists for the tenant or in the generic folder, so its URL is
            // null.
            Assert.Null(_skin.TenantSecondaryLogoUrl);
            Assert.Equal("#222", _skin.TenantStylePrimaryBackgroundColor);
        }

        [Fact]
        public async Task TenantFilesAreSavedAndFoundWithTheGenericFallback()
        {
            var _tenantId = Guid.NewGuid();
            string _tenantUrl = "http://acme.somsight.example.com/Logos/" + _tenantId + "/";
            // Each save returns null on success.
            Assert.Null(await files.SaveTenantMainLogoAsync(_tenantId, serverPath, File("a.png")));
            Assert.Null(await files.SaveTenantSecondaryLogoAsync(_tenantId, serverPath, File("b.jpg")));
            // Saving a main logo with another extension replaces the earlier one; only one
            // main_logo.* file is left.
            Assert.Null(await files.SaveTenantMainLogoAsync(_tenantId, serverPath, File("c.gif")));
            Assert.Null(await files.SaveTenantFaviconAsync(_tenantId, serverPath, File("f.ico")));
            await files.SaveModuleImageAsync(_tenantId, serverPath, File("m.png"), 7);
            System.IO.File.WriteAllText(serverPath + "Logos/" + _tenantId + "/terms_and_conditions_es.pdf", "x");
            AddGenericFiles("samlive_manual_en.pdf", "privacy_data_protection_en.pdf", "main_logo.png");
            // Saving banner 5 twice with different extensions leaves the URL pointing at the later
            // .jpg.
            await files.SaveImageAsync(5, serverPath, File("b.png"), "banner");
            await files.SaveImageAsync(5, serverPath, File("b.jpg"), "banner");

            Assert.Equal(serverPath + "Logos/" + _tenantId + "/main_logo.gif", await files.GetTenantMainLogoPathAsync(_tenantId, serverPath));
            Assert.Equal(_tenantUrl + "main_logo.gif", files.GetTenantMainLogoUrl(_tenantId, serverPath, "acme"));
            Assert.Single(Directory.GetFiles(serverPath + "Logos/" + _tenantId, "main_logo.*"));
            Assert.Equal("http://www.somsight.example.com/Images/banner5.jpg", await files.GetFileUrlRequestAsync(5, serverPath, "banner"));
            Assert.Equal(_tenantUrl + "secondary_logo.jpg", await files.GetTenantSecondaryLogoUrlAsync(_tenantId, serverPath, "acme"));
            Assert.Equal(_tenantUrl + "favicon.ico", await files.GetTenantFaviconUrlAsync(_tenantId, serverPath, "acme"));
            Assert.Equal(_tenantUrl + "module7.png", await files.GetTenantModuleLogoPathAsync(_tenantId, 7, serverPath, "acme"));

            // No tenant manual exists, so the English manual comes from the generic folder, with a
            // fixed download name and a PDF content type.
            var _manual = await files.GetMyPlatformManualByTenantAsync(_tenantId, 1, serverPath, "en");
            Assert.Equal(serverPath + "Logos/" + GenericFolder + "/samlive_manual_en.pdf", _manual.FilePath);
            Assert.Equal("SAMLive manual.pdf", _manual.FileName);
            Assert.Equal("application/pdf", _manual.ContentType);
            // The tenant's own Spanish terms file is found in its folder.
            Assert.Equal(serverPath + "Logos/" + _tenantId + "/terms_and_conditions_es.pdf", (await files.GetTermsAndConditionsByTenantAndLaguageAsync(_tenantId, serverPath, "es")).FilePath);
            Assert.Equal("Data protection policy.pdf", (await files.GetDataProtectionByTenantAndLaguageAsync(_tenantId, serverPath, "en")).FileName);
            // A language with no file in either folder gives a result with a null FilePath, not a
            // null result.
            Assert.Null((await files.GetMyPlatformManualByTenantAsync(_tenantId, 2, serverPath, "fr")).FilePath);
            Assert.Null((await files.GetTermsAndConditionsByTenantAndLaguageAsync(_tenantId, serverPath, "fr")).FilePath);
            Assert.Null((await files.GetDataProtectionByTenantAndLaguageAsync(_tenantId, serverPath, "fr")).FilePath);

            var _other = Guid.NewGuid();
            string _genericLogoUrl = "http://acme.somsight.example.com/Logos/" + GenericFolder + "/main_logo.png";
            // A tenant with no files gets the generic logo, served under the requested subdomain
            // by both the async and sync lookups.
            Assert.Equal(_genericLogoUrl, await files.GetTenantMainLogoUrlAsync(_other, serverPath, "acme"));
            Assert.Equal(_genericLogoUrl, files.GetTenantMainLogoUrl(_other, serverPath, "acme"));
            Assert.Equal(serverPath + "Logos/" + GenericFolder + "/samlive_manual_en.pdf", (await files.GetMyPlatformManualByTenantAsync(_other, 1, serverPath, "en")).FilePath);
        }
    }
}
