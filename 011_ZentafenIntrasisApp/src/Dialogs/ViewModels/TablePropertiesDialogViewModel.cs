/*
 * Gathers the general, fields, relation-fields and join/link tab view models of a table properties
 * dialog around one GISTable, handing every tab the same table instance. On OK it writes the tabs'
 * edits back to that table in a fixed order: the name, then the joins, then a refresh when needed,
 * then the link. The refresh decision also reads the table's own TableFieldProperties.IsDirty
 * flag. Dirty tells the caller whether that refresh happened.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels;
using System.Linq;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs.ViewModels;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;

/// <summary>
///  圖層屬性視窗視圖模型
/// </summary>
public class TablePropertiesDialogViewModel : BaseDialogViewModel
{
    public static string TableFieldPropertiesProperty
    {
        get { return $"TableFieldProperties"; }
    }

    public TablePropertiesDialogViewModel(GISTable table, IDbSession dbSession, GisViewContent gisViewContent)
    {
        this._table = table;
        this._dbSession = dbSession;
        this._ipfFilePath = gisViewContent.ZentafenProject.IpfFilePath;
        this.TablePropertiesGeneralTabViewModel = new TablePropertiesGeneralTabViewModel(this._table);
        this.TablePropertiesFieldsTabViewModel = new TablePropertiesFieldsTabViewModel(this._table);
        this.TablePropertiesRelationFieldsTabViewModel = new TablePropertiesRelationFieldsTabViewModel(this._table, dbSession);
        this.TablePropertiesJoinLinkTabViewModel = new TablePropertiesJoinLinkTabViewModel(this._table, gisViewContent);

        // This is the first layer in the view whose GISTable equals this table, or null when no
        // layer holds it.
        this._gisLayer = gisViewContent.Layers.FirstOrDefault(l => l.GISTable == this._table);

        // Only OnOK can set Dirty to true, so it stays false after Cancel.
        this.Dirty = false;
        this.OKCommand = new RelayCommand(this.OnOK);
        this.CancelCommand = new RelayCommand(this.OnCancel);
    }

    /// <summary>
    /// 通知頁面開啟當下定位的頁面
    /// </summary>
    public int SelectedTabIndex { get; set; }

    #region 圖層外觀

    public bool Dirty { get; private set; }

    #endregion 圖層外觀

    #region 圖層欄位屬性

    public TablePropertiesGeneralTabViewModel TablePropertiesGeneralTabViewModel { get; }

    public TablePropertiesFieldsTabViewModel TablePropertiesFieldsTabViewModel { get; }

    public TablePropertiesRelationFieldsTabViewModel TablePropertiesRelationFieldsTabViewModel { get; }

    public TablePropertiesJoinLinkTabViewModel TablePropertiesJoinLinkTabViewModel { get; }

    #endregion 圖層欄位屬性

    #region Command 執行

    /// <summary>
    /// 關閉視窗並且儲存設置
    /// </summary>
    public ICommand OKCommand { get; }

    /// <summary>
    /// 取消之後關閉視窗
    /// </summary>
    public ICommand CancelCommand { get; }

    public void OnOK(object p)
    {
        // General Tab
        if (this._table is ChildRelationsTable)
        {
            this._table.TableName = this.TablePropertiesGeneralTabViewModel.Name;
        }

        if (this.TablePropertiesJoinLinkTabViewModel.JoinIsModified)
        {
            // Joins are replaced wholesale, in the tab's order, and only when the tab reports a
            // change.
            this._table.TableJoins.Clear();

            foreach (var tableJoin in this.TablePropertiesJoinLinkTabViewModel.Joins)
            {
                this._table.TableJoins.Add(tableJoin);
            }
        }

        // Refreshes once, and marks the dialog dirty, when field properties changed or joins were
        // replaced.
        if (this._table.TableFieldProperties.IsDirty || this.TablePropertiesJoinLinkTabViewModel.JoinIsModified)
        {
            this._table.Refresh();
            this.Dirty = true;
        }

        // Removing an existing link refreshes again but does not set Dirty. A non-null tab link is
        // passed to Link on every OK, even if it is unchanged.
        if (this.TablePropertiesJoinLinkTabViewModel.Link == null)
        {
            if (this._table.LinkedTable != null)
            {
                this._table.Unlink();
                this._table.Refresh();
            }
        }
        else
        {
            this._table.Link(
                this.TablePropertiesJoinLinkTabViewModel.Link.LinkedTable,
                this.TablePropertiesJoinLinkTabViewModel.Link.MyField,
                this.TablePropertiesJoinLinkTabViewModel.Link.OtherField);
        }

        this.DialogResult = true;
    }

    public void OnCancel(object p)
    {
        this.DialogResult = false;
    }

    #endregion Command 執行

    #region 變數宣告

    private readonly IDbSession _dbSession;
    private readonly string _ipfFilePath;
    private readonly GISTable _table;
    private readonly GISLayer _gisLayer;

    #endregion 變數宣告
}
