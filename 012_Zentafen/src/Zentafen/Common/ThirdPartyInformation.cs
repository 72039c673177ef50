/*
 * Supplies the list of third-party components the program credits, each as a name, a version text
 * and a web address wrapped in SoftwareInformation. Everything sits in one static property, so
 * callers need no instance and no setup call. Each read builds the whole list again from literals,
 * and nothing else is stored, so every read yields the same content.
 */
using System;
using System.Collections.Generic;

namespace Zentafen.Common
{
  /// <summary>
  /// Holds no state. The class only exposes the static list below, so an instance of it adds
  /// nothing.
  /// </summary>
  public class ThirdPartyInformation
  {
    /// <summary>
    /// Typed as IList, so callers can add, remove or sort entries. Because every read returns a new
    /// List, such changes stay with that caller and the next reader does not see them. Entries come
    /// out in the order written here: the code does no sorting, so the mostly alphabetical order,
    /// and the final entry that breaks it, are just literal order.
    /// </summary>
    public static IList<SoftwareInformation> Software
    {
      // Each get allocates 54 entries and parses 54 addresses, and nothing is cached. A caller
      // that reads the property in a loop pays that cost every time, so keep the result if that
      // matters.
      get
      {
        // Each Uri uses the single-string constructor, which throws UriFormatException for text
        // that is not an absolute address, so one bad literal makes every read of this property
        // throw rather than skip that entry. Version values are plain strings, not System.Version:
        // some carry words or have a single part, so they serve for display and cannot be relied
        // on to parse or compare numerically. Several entries share an address, and nothing here
        // treats name or address as a unique key.
        return new List<SoftwareInformation>()
        {
          new SoftwareInformation("ArpanTECH RSA", "1.0", new Uri("http://arpantech.com/")),
          new SoftwareInformation("AvalonDock", "4.72.0", new Uri("https://github.com/Dirkster99/AvalonDock")),
          new SoftwareInformation("BruTile", "5.0.6", new Uri("https://github.com/BruTile/BruTile")),
          new SoftwareInformation("CefSharp", "109.1.110", new Uri("https://github.com/cefsharp/CefSharp")),
          new SoftwareInformation("ColorMineStandard", "1.0.0", new Uri("https://github.com/Thraka/ColorMinePortable")),
          new SoftwareInformation("CoreWCF.Http", "1.5.2", new Uri("https://github.com/CoreWCF/CoreWCF")),
          new SoftwareInformation("CoreWCF.Primitives", "1.5.2", new Uri("https://github.com/CoreWCF/CoreWCF")),
          new SoftwareInformation("coverlet.collector", "6.0.2", new Uri("https://github.com/coverlet-coverage/coverlet")),
          new SoftwareInformation("DotNetProjects.PdfSharp", "3.0.11", new Uri("https://github.com/dotnetprojects/PdfSharp")),
          new SoftwareInformation("DotNetProjects.SVGImage", "5.2.1", new Uri("https://github.com/dotnetprojects/SVGImage")),
          new SoftwareInformation("DotNetZip", "1.16.0", new Uri("https://github.com/haf/DotNetZip.Semverd")),
          new SoftwareInformation("Extended WPF Toolkit", "4.6.0", new Uri("https://github.com/xceedsoftware/wpftoolkit")),
          new SoftwareInformation("FamFamFam Silk Icons", "1.3", new Uri("http://www.famfamfam.com/lab/icons/silk/")),
          new SoftwareInformation("GongSolutions.Wpf.DragDrop", "1.3", new Uri("https://code.google.com/p/gong-wpf-dragdrop/")),
          new SoftwareInformation("Iesi.Collections", "4.0.5", new Uri("https://github.com/nhibernate/iesi.collections")),
          new SoftwareInformation("MapWinGIS", "5.4 custom", new Uri("https://github.com/MapWindow/MapWinGIS")),
          new SoftwareInformation("MaxRev.Gdal.Core", "3.8.3.286", new Uri("https://github.com/MaxRev-Dev/gdal.netcore")),
          new SoftwareInformation("Microsoft.AspNetCore.WebSockets", "2.2.1", new Uri("https://asp.net")),
          new SoftwareInformation("Microsoft.Data.SqlClient", "5.2.0", new Uri("https://aka.ms/sqlclientproject")),
          new SoftwareInformation("Microsoft.Extensions.Configuration", "8.0.0", new Uri("https://dot.net/")),
          new SoftwareInformation("Microsoft.Extensions.Configuration.FileExtensions", "8.0.0", new Uri("https://dot.net/")),
          new SoftwareInformation("Microsoft.Extensions.Configuration.Json", "8.0.0", new Uri("https://dot.net/")),
          new SoftwareInformation("Microsoft.NET.Test.Sdk", "17.10.0", new Uri("https://github.com/microsoft/vstest")),
          new SoftwareInformation("Microsoft.Xaml.Behaviors.Wpf", "1.1.77", new Uri("https://github.com/Microsoft/XamlBehaviorsWpf")),
          new SoftwareInformation("NetTopologySuite", "2.5.0", new Uri("https://github.com/NetTopologySuite/NetTopologySuite")),
          new SoftwareInformation("NetTopologySuite.IO.GeoPackage", "2.0.0", new Uri("https://github.com/NetTopologySuite/NetTopologySuite")),
          new SoftwareInformation("NetTopologySuite.IO.GPX", "1.1.1", new Uri("https://github.com/NetTopologySuite/NetTopologySuite")),
          new SoftwareInformation("NetTopologySuite.IO.PostGis", "2.1.0", new Uri("https://github.com/NetTopologySuite/NetTopologySuite")),
          new SoftwareInformation("NetTopologySuite.IO.ShapeFile", "2.1.0", new Uri("https://github.com/NetTopologySuite/NetTopologySuite")),
          new SoftwareInformation("NetTopologySuite.IO.SpatiaLite", "2.0.0", new Uri("https://github.com/NetTopologySuite/NetTopologySuite")),
          new SoftwareInformation("Newtonsoft.Json", "13.0.3", new Uri("https://www.newtonsoft.com/json")),
          new SoftwareInformation("NHibernate", "5.5.0", new Uri("https://nhibernate.info/")),
          new SoftwareInformation("NHibernate.Validator", "5.1.0", new Uri("https://github.com/nhibernate/nhibernate-validator")),
          new SoftwareInformation("Npgsql", "8.0.3", new Uri("https://www.npgsql.org/")),
          new SoftwareInformation("NUnit", "4.0.1", new Uri("https://nunit.org/")),
          new SoftwareInformation("NUnit.Analyzers", "3.10.0", new Uri("https://github.com/nunit/nunit.analyzers")),
          new SoftwareInformation("NUnit3TestAdapter", "4.5.0", new Uri("https://docs.nunit.org/articles/vs-test-adapter/Index.html")),
          new SoftwareInformation("PDFsharp-WPF", "6.1.0", new Uri("https://docs.pdfsharp.net/")),
          new SoftwareInformation("Proj4Net.Core", "1.23.2501", new Uri("https://github.com/jugstalt/Proj4Net.Core")),
          new SoftwareInformation("ProjNET4GeoAPI", "1.4.1", new Uri("https://github.com/NetTopologySuite/ProjNet4GeoAPI")),
          new SoftwareInformation("SerialPortStream", "2.4.2", new Uri("https://github.com/jcurl/RJCP.DLL.SerialPortStream")),
          new SoftwareInformation("SharpZipLib", "1.4.2", new Uri("https://github.com/icsharpcode/SharpZipLib")),
          new SoftwareInformation("stdole", "17.10.40170", new Uri("https://aka.ms/vsextensibility")),
          new SoftwareInformation("Svg", "3.4.7", new Uri("https://github.com/svg-net/SVG")),
          new SoftwareInformation("SvgNet", "3.3.7", new Uri("https://github.com/managed-commons/SvgNet")),
          new SoftwareInformation("System.Data.Odbc", "8.0.0", new Uri("https://dot.net/")),
          new SoftwareInformation("System.Data.OleDb", "8.0.0", new Uri("https://dot.net/")),
          new SoftwareInformation("System.Data.SQLite.Core", "1.0.118", new Uri("https://system.data.sqlite.org/")),
          new SoftwareInformation("System.Management", "8.0.0", new Uri("https://dot.net/")),
          new SoftwareInformation("System.Runtime.CompilerServices.Unsafe", "8.0.0", new Uri("https://dot.net/")),
          new SoftwareInformation("System.ServiceModel.Http", "8.0.0", new Uri("https://github.com/dotnet/wcf")),
          new SoftwareInformation("System.ServiceModel.Primitives", "8.0.0", new Uri("https://github.com/dotnet/wcf")),
          new SoftwareInformation("System.Text.Encoding.CodePages", "8.0.0", new Uri("https://dot.net/")),
          new SoftwareInformation("PostgreSQL", "11", new Uri("http://www.postgresql.org/")),
        };
      }
    }
  }
}
