/*
 * Edits one add-in package: it shows the add-in's version, description and logo, uploads a newly
 * picked logo at once, and creates a new version on the server once the typed version matches the
 * pattern and compares as newer. Creating a version sets m_addin.VersionNo and enables both upload
 * buttons, so uploads must follow creation. The upload paths then fall under that version. Each
 * upload button sends every file under a chosen folder to a location built from the app name,
 * add-in name, version and a StaticPath or SelectPath folder. It then mirrors that folder in the
 * matching tree through _FillTree.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.IO;

using Infragistics.Win.UltraWinTree;

using Briteza.Base.Configuration;
using Briteza.Base.CommonDataInfo;
using Briteza.Base.FormsEx;
using Briteza.Base.FunctionAssistant;
using Briteza.Base.Global;
using Briteza.Base.Object;
using Briteza.Base;
using Briteza.Base.SecDevControl;
using Briteza.Pdm.Configuration;
using Briteza.Pdm.CommonDataInfo;
using Briteza.Pdm.WebServiceMgr;

namespace Briteza.Pdm.Assistant
{
    public partial class FormAddinPackage : BritezaForm
    {
        /// <summary>
        /// Accepts two digit groups joined by one dot, such as "1.2" or "10.03". Inputs like "1",
        /// "1.2.3" and "v1.2" fail. The same pattern drives the live warning and gates version
        /// creation.
        /// </summary>
        Regex m_rgVerNo = new Regex("^[0-9]+\\.[0-9]+$");

        /// <summary>
        /// The add-in being edited. The create step writes the new version and description into it,
        /// and the logo and upload locations read its name and version.
        /// </summary>
        BritezaAddin m_addin;

        public FormAddinPackage(BritezaAddin _addin)
        {
            InitializeComponent();

            m_addin = _addin;
            // An empty version becomes "0.0", so the text box shows a valid number and
            // btnCreateVerNo_Click has a base to compare the typed version against.
            if (string.IsNullOrEmpty(m_addin.VersionNo))
            {
                m_addin.VersionNo = "0.0";
            }
        }
        private void FormAddinPackage_Load(object sender, EventArgs e)
        {
            try
            {
                tbVersionNo.Text = m_addin.VersionNo;
                tbDesc.Text = m_addin.Description;

                // When the add-in has no logo, a placeholder image from the common configuration
                // folder is shown if that file exists. Otherwise the picture box stays empty.
                Image img = m_addin.GetLogo();
                if (img == null)//从本地文件中查找默认文件
                {
                    string strPath = Path.Combine(
                        SinglePathMgr.GetInstance().GetPath_CommCfg(),
                        "点击添加图片.png");

                    if (File.Exists(strPath))
                    {
                        img = Image.FromFile(strPath);
                    }
                }
                pbLogo.Image = img;

            }
            catch (Exception ex)
            {
                // Errors are shown in a message box instead of escaping the handler, so the form
                // still opens with whatever fields were already filled.
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void pbLogo_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dlg = new OpenFileDialog();
                // Only PNG files are offered, matching the fixed Logo.png name in the upload
                // location.
                dlg.Filter = "image files (*.png)|*.png";

                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                pbLogo.Image = Image.FromFile(dlg.FileName);

                // The logo goes to ..\AddinInstall\<app>\<add-in name>\Logo.png, outside any
                // version folder. It can therefore be uploaded before a version is created.
                string strLocation = @"..\AddinInstall\" + BritezaBaseAppInfo.m_strAppInnerName + @"\" + m_addin.Name + @"\Logo.png";

                FileUploadHelper.DoUploadFileWithLocation(dlg.FileName, strLocation);
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void btnCreateVerNo_Click(object sender, EventArgs e)
        {
            try
            {
                // An invalid version returns without a message, because the red warning set in
                // tbVersionNo_TextChanged already shows the required format.
                if (!m_rgVerNo.IsMatch(tbVersionNo.Text))
                {
                    return;
                }

                // A non-positive MatchVersion result for the stored version against the typed one
                // is rejected as not newer. For example, typing "1.2" when the add-in is already
                // at "1.2" throws here.
                if (SingleAddinLocalCfg.Instance.MatchVersion(m_addin.VersionNo, tbVersionNo.Text) <= 0)
                {
                    throw new ITMException(emErrorCodeLevel.Error,"版本号需要比当前版本号新，才可以创建！");
                }
                if (string.IsNullOrEmpty(tbDesc.Text))
                {
                    throw new ITMException(emErrorCodeLevel.Error, "请填写插件描述！");
                }
               
                // The add-in object is only changed after both checks pass, and it is then sent to
                // the server with the new version and description.
                m_addin.VersionNo = tbVersionNo.Text;
                m_addin.Description = tbDesc.Text;
                PdmWebCommonModuleMgr.AddinCreate(m_addin);


                // Uploads are unlocked only here because their target folders include
                // m_addin.VersionNo, which was just set above.
                btnUploadSelectPath.Enabled = true;
                btnUploadStaticPath.Enabled = true;
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void tbVersionNo_TextChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs on every keystroke; an empty box does not match and so shows the warning.
                if (m_rgVerNo.IsMatch(tbVersionNo.Text))
                {
                    lbWarning.Text = "";
                }
                else
                {
                    lbWarning.Text = "版本号格式不正确，应该是：[大版本号].[小版本号] \r\n(不含中括号，版本号均为数字)，如：1.2";
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
        }

        private void btnUploadStaticPath_Click(object sender, EventArgs e)
        {
            WaitHelper wait = null;
            try
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                // Files go under ..\AddinInstall\<app>\<name>\<version>\StaticPath. The
                // select-path handler differs only in the last folder name and the tree it fills.
                string strLocationBase = @"..\AddinInstall\" + BritezaBaseAppInfo.m_strAppInnerName + @"\" + m_addin.Name
                    + @"\" + m_addin.VersionNo + @"\StaticPath";
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    // Once a folder is picked the button stays disabled, and only
                    // btnCreateVerNo_Click enables it again.
                    btnUploadStaticPath.Enabled = false;

                    DirectoryInfo dirTmp = new DirectoryInfo(dlg.SelectedPath);

                    // Collects files from the folder and all its subfolders. An empty folder tree
                    // returns before any waiting dialog exists.
                    FileInfo[] aryFInfos = dirTmp.GetFiles("*", SearchOption.AllDirectories);
                    if (aryFInfos.Length == 0)
                    {
                        return;
                    }
                    // The progress maximum is the file count, and StepIt advances once per
                    // uploaded file.
                    wait = new WaitHelper();
                    wait.SetFormAssign(this);
                    wait.SetMax(aryFInfos.Length);
                    wait.ResetMsg1("文件上传中...");

                    // The trailing separator keeps the relative part free of a leading slash. For
                    // example, selecting C:\pkg and uploading C:\pkg\bin\a.dll gives "bin\a.dll"
                    // and a target of ...\StaticPath\bin\a.dll. Replacing without the separator
                    // would leave "\bin\a.dll", which Path.Combine treats as rooted, dropping the
                    // base.
                    string strAddFull = dirTmp.FullName + Path.DirectorySeparatorChar;
                    foreach (var itemFile in aryFInfos)
                    {
                        wait.ResetMsg2(itemFile.FullName);

                        string strLocation = Path.Combine(strLocationBase,
                            itemFile.FullName.Replace(strAddFull, ""));
                            

                        FileUploadHelper.DoUploadFileWithLocation(itemFile.FullName, strLocation);
                        wait.StepIt();
                    }
                    // The tree is rebuilt from the local folder only after every upload returns.
                    // If one upload throws, the loop stops and the tree keeps its old content.
                    utStaticPath.Nodes.Clear();
                    _FillTree(null, dirTmp, utStaticPath);
                }
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                // Closes the waiting dialog after success or an exception. The variable stays null
                // when the dialog was cancelled or the folder held no files.
                if (wait != null && !wait.IsFinish)
                {
                    wait.Finish();
                }
            }
        }
        /// <summary>
        /// Entries directly inside the first dir go to _tree, deeper ones under their folder's
        /// node. Folders are listed before files.
        /// </summary>
        void _FillTree(UltraTreeNode _treeNode, DirectoryInfo dir,BritezaUltraTree _tree)
        {
            // Each subfolder is recursed into right after its node is added, so its whole subtree
            // is built before the next sibling folder.
            DirectoryInfo[] aryDirInfo = dir.GetDirectories();
            foreach (DirectoryInfo itemDir in aryDirInfo)
            {
                UltraTreeNode treeNodeTmp = new UltraTreeNode();
                treeNodeTmp.Text = itemDir.Name;

                // A null parent marks the top level of the recursion.
                if (_treeNode == null)
                {
                    _tree.Nodes.Add(treeNodeTmp);
                }
                else
                {
                    _treeNode.Nodes.Add(treeNodeTmp);
                }
                _FillTree(treeNodeTmp, itemDir,_tree);
            }

            // Only this folder's own files are listed here; deeper files are added by the
            // recursive calls above.
            FileInfo[] aryFInfos = dir.GetFiles();
            foreach (FileInfo itemFile in aryFInfos)
            {
                UltraTreeNode treeNodeTmp = new UltraTreeNode();
                treeNodeTmp.Text = itemFile.Name;

                if (_treeNode == null)
                {
                    _tree.Nodes.Add(treeNodeTmp);
                }
                else
                {
                    _treeNode.Nodes.Add(treeNodeTmp);
                }
            }
        }

        /// <summary>
        /// Follows the same steps as btnUploadStaticPath_Click but targets the SelectPath folder
        /// and utSelectPath, so changes to one usually belong in both.
        /// </summary>
        private void btnUploadSelectPath_Click(object sender, EventArgs e)
        {
            WaitHelper wait = null;
            try
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();
                string strLocationBase = @"..\AddinInstall\" + BritezaBaseAppInfo.m_strAppInnerName + @"\" + m_addin.Name
                       + @"\" + m_addin.VersionNo + @"\SelectPath";
               
               
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    btnUploadSelectPath.Enabled = false;
                    DirectoryInfo dirTmp = new DirectoryInfo(dlg.SelectedPath);

                    FileInfo[] aryFInfos = dirTmp.GetFiles("*", SearchOption.AllDirectories);
                    if (aryFInfos.Length == 0)
                    {
                        return;
                    }

                    wait = new WaitHelper();
                    wait.SetFormAssign(this);
                    wait.SetMax(aryFInfos.Length);
                    wait.ResetMsg1("文件上传中...");

                    string strAddFull = dirTmp.FullName + Path.DirectorySeparatorChar;
                    foreach (var itemFile in aryFInfos)
                    {
                        wait.ResetMsg2(itemFile.FullName);

                        // Same relative-path mapping as the static upload, e.g. C:\pkg\lib\b.dll
                        // becomes ...\SelectPath\lib\b.dll.
                        string strLocation = Path.Combine(strLocationBase,
                            itemFile.FullName.Replace(strAddFull, ""));

                        FileUploadHelper.DoUploadFileWithLocation(itemFile.FullName, strLocation);
                        wait.StepIt();
                    }

                    utSelectPath.Nodes.Clear();
                    _FillTree(null, dirTmp, utSelectPath);
                }
                
            }
            catch (Exception ex)
            {
                BritezaFormMessage.Show(this, ex);
            }
            finally
            {
                if (wait != null && !wait.IsFinish)
                {
                    wait.Finish();
                }
            }
        }

        
    }
}
