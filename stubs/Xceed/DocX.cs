// Stand-in for Xceed.Words.NET (not served): the DocX members AssessmentFileService calls, over DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.CustomProperties;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.VariantTypes;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace Xceed.Words.NET
{
    public class DocX
    {
        private readonly WordprocessingDocument _doc;
        private uint _lastId;

        private DocX(WordprocessingDocument pDoc)
        {
            _doc = pDoc;
        }

        public static DocX Load(string pPath)
        {
            var _stream = new MemoryStream();
            using (var _file = File.OpenRead(pPath))
            {
                _file.CopyTo(_stream);
            }
            return new DocX(WordprocessingDocument.Open(_stream, true));
        }

        public IEnumerable<Paragraph> Paragraphs
        {
            get { return Paragraph.Of(_doc.MainDocumentPart, _doc.MainDocumentPart.Document.Body); }
        }

        public Footers Footers
        {
            get { return new Footers(_doc.MainDocumentPart); }
        }

        public Image AddImage(string pPath)
        {
            return new Image(this, File.ReadAllBytes(pPath), Path.GetExtension(pPath));
        }

        public void AddCustomProperty(CustomProperty pProperty)
        {
            var _part = _doc.CustomFilePropertiesPart;
            if (_part == null)
            {
                _part = _doc.AddCustomFilePropertiesPart();
                _part.Properties = new Properties();
            }
            var _props = _part.Properties;
            _props.Elements<CustomDocumentProperty>().Where(x => x.Name == pProperty.Name).ToList().ForEach(x => x.Remove());
            _props.AppendChild(new CustomDocumentProperty(new VTLPWSTR(pProperty.Value))
            {
                FormatId = "{D5CDD505-2E9C-101B-9397-08002B2CF9AE}",
                PropertyId = _props.Elements<CustomDocumentProperty>().Select(x => x.PropertyId.Value).DefaultIfEmpty(1).Max() + 1,
                Name = pProperty.Name
            });

            var _main = _doc.MainDocumentPart;
            var _roots = new[] { _main.RootElement }
                .Concat(_main.HeaderParts.Select(x => x.RootElement))
                .Concat(_main.FooterParts.Select(x => x.RootElement));
            foreach (var _field in _roots.SelectMany(x => x.Descendants<W.SimpleField>()))
            {
                var _words = _field.Instruction.Value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (_words.Length > 1 && _words[0] == "DOCPROPERTY" && _words[1].Trim('"') == pProperty.Name)
                {
                    var _run = new W.Run(new W.Text(pProperty.Value) { Space = SpaceProcessingModeValues.Preserve });
                    var _format = _field.Elements<W.Run>().FirstOrDefault()?.RunProperties;
                    if (_format != null)
                    {
                        _run.PrependChild(_format.CloneNode(true));
                    }
                    _field.RemoveAllChildren<W.Run>();
                    _field.AppendChild(_run);
                }
            }
        }

        public void SaveAs(Stream pStream)
        {
            _doc.Clone(pStream).Dispose();
        }

        internal uint NextId()
        {
            if (_lastId == 0)
            {
                _lastId = _doc.MainDocumentPart.RootElement.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.DocProperties>()
                    .Select(x => x.Id.Value).DefaultIfEmpty(0U).Max();
            }
            return ++_lastId;
        }
    }

    public class CustomProperty
    {
        public CustomProperty(string pName, string pValue)
        {
            Name = pName;
            Value = pValue;
        }

        internal string Name { get; }

        internal string Value { get; }
    }

    public class Footers
    {
        private readonly MainDocumentPart _main;

        internal Footers(MainDocumentPart pMain)
        {
            _main = pMain;
        }

        public Footer Odd
        {
            get
            {
                var _ref = _main.Document.Body.Descendants<W.FooterReference>()
                    .First(x => x.Type == null || x.Type.Value == W.HeaderFooterValues.Default);
                return new Footer((FooterPart)_main.GetPartById(_ref.Id));
            }
        }
    }

    public class Footer
    {
        private readonly FooterPart _part;

        internal Footer(FooterPart pPart)
        {
            _part = pPart;
        }

        public IEnumerable<Paragraph> Paragraphs
        {
            get { return Paragraph.Of(_part, _part.Footer); }
        }
    }

    public class Image
    {
        internal Image(DocX pDocX, byte[] pBytes, string pExtension)
        {
            DocX = pDocX;
            Bytes = pBytes;
            var _ext = pExtension.TrimStart('.').ToLowerInvariant();
            Type = (ImagePartType)Enum.Parse(typeof(ImagePartType), _ext == "jpg" ? "jpeg" : _ext, true);
        }

        internal DocX DocX { get; }

        internal byte[] Bytes { get; }

        internal ImagePartType Type { get; }

        public Picture CreatePicture(int pHeight, int pWidth)
        {
            return new Picture(this, pHeight, pWidth);
        }
    }

    public class Picture
    {
        internal Picture(Image pImage, int pHeight, int pWidth)
        {
            Image = pImage;
            Height = pHeight;
            Width = pWidth;
        }

        internal Image Image { get; }

        internal int Height { get; }

        internal int Width { get; }
    }

    /// <summary>
    /// Only two values are defined here, while the library's Alignment enum also offers left and
    /// right.
    /// </summary>
    public enum Alignment
    {
        center,
        both
    }
}
