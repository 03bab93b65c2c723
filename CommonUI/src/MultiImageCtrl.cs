/*
 * Shows a list of entries, each holding a caption, an icon index and up to three image paths, and
 * displays the selected entry's images stacked in three group boxes beside the list. Entries are
 * added to ImageItems and to the list box together, so list index i always refers to
 * ImageItems[i]. A selection change calls UpdateUI, which frees the old pictures, loads the new
 * ones with Common.Utility.loadImage and then divides the panel height among the groups that hold
 * a picture. SetMultiImageItems sets ignoreEvents while it rebuilds the list, so images are loaded
 * once at the end rather than on every intermediate selection change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Common;
using DevExpress.XtraEditors;
using CommonUI.Properties;

namespace CommonUI
{
    public partial class MultiImageCtrl : XtraUserControl
    {
        /// <summary>
        /// Sizes each item's path array and the UpdateUI loop, and must match the three picture and
        /// group pairs returned by GetPicControls and GetGroupControls.
        /// </summary>
        public const int MAX_IMAGES = 3;
        /// <summary>
        /// While true, the list's SelectedIndexChanged handler returns without reloading images.
        /// </summary>
        protected bool ignoreEvents = false;
        readonly ImageList imageList;
        public List<MultiImageItem> ImageItems = new List<MultiImageItem>();

        public MultiImageCtrl()
        {
            InitializeComponent();

            // m_IconIndex values index into this list, so changing the order of these Add calls
            // changes the icon every item shows.
            imageList = new ImageList();
            imageList.TransparentColor = Color.Transparent;
            imageList.ColorDepth = ColorDepth.Depth32Bit;
            imageList.Images.Clear();
            imageList.Images.Add(Resources.i16x16_image_lens);        // 0 - Normal
            imageList.Images.Add(Resources.i16x16_image_lens_bad);    // 1 - Bad
            imageList.Images.Add(Resources.i16x16_image_lens_good);   // 2 - Good
            imageListControl.ImageList = imageList;
        }







        /// <summary>
        /// A null path in m_Images leaves that slot without a picture, and UpdateImagePanelSize
        /// then hides its group.
        /// </summary>
        public class MultiImageItem
        {
            public string m_Text;
            public int m_IconIndex;
            public string[] m_Images = new string[MAX_IMAGES];
        }







        /// <summary>
        /// Adds to ImageItems and to the list box in the same call, which keeps the list index of
        /// each entry equal to its ImageItems index.
        /// </summary>
        public void AddMultiImageItem(MultiImageItem imageItem)
        {
            ImageItems.Add(imageItem);
            String text = imageItem.m_Text;
            imageListControl.Items.Add(text, imageItem.m_IconIndex);
        }

        public void AddMultiImageItem(String caption, List<String> imgs)
        {
            AddMultiImageItem(caption, imgs, 0);
        }

        /// <summary>
        /// imgs may hold at most MAX_IMAGES paths, since a further one would index past m_Images;
        /// slots beyond imgs.Count stay null.
        /// </summary>
        public void AddMultiImageItem(String caption, List<String> imgs, int iconIndex)
        {
            MultiImageItem item = new MultiImageItem();
            item.m_Text = caption;
            item.m_IconIndex = iconIndex;

            for (int j = 0; j < imgs.Count; ++j)
            {
                item.m_Images[j] = imgs[j];
            }

            AddMultiImageItem(item);
        }

        /// <summary>
        /// Keeps the selection on the entry whose caption matches the old selection. For example,
        /// with index 2 on caption "B" and new items "A","B": 2 is not below the count of 2, so
        /// index becomes -1, then "B" matches at list position 1, which is selected. With no match
        /// and an index still in range, the same position is kept; with none at all, the last entry
        /// is selected.
        /// </summary>
        public void SetMultiImageItems(List<MultiImageItem> items)
        {
            try
            {
                ignoreEvents = true;

                int index = this.SelectedIndex;
                // Read before Clear, which empties ImageItems.
                MultiImageItem selectedItem = (index < 0) ? null : ImageItems[index];
                Clear();
                if (index >= items.Count)
                    index = -1;

                foreach (MultiImageItem item in items)
                {
                    AddMultiImageItem(item);
                    if (selectedItem != null && item.m_Text.Equals(selectedItem.m_Text))
                    {
                        index = imageListControl.Items.Count - 1;
                    }
                }

                if (index >= 0)
                    this.SelectedIndex = index;
                else
                    this.SelectLast();

                // Events are suppressed, so the pictures are refreshed here.
                UpdateUI();
            }
            finally
            {
                // Runs even if loading throws, so later selection changes still refresh the
                // pictures.
                ignoreEvents = false;
            }
        }

        private ImageCtrl[] GetPicControls()
        {
            return new ImageCtrl[] { imageCtrl1, imageCtrl2, imageCtrl3 };
        }

        private GroupControl[] GetGroupControls()
        {
            return new GroupControl[] { groupImage1, groupImage2, groupImage3 };
        }

        /// <summary>
        /// Every picture is detached and disposed first, so old images are released even when
        /// nothing is selected and the method returns early.
        /// </summary>
        public void UpdateUI()
        {
            ImageCtrl[] ctrls = GetPicControls();
            foreach (ImageCtrl ctrl in ctrls)
            {
                Image image = ctrl.BackgroundImage;
                if (image != null)
                {
                    ctrl.BackgroundImage = null;
                    image.Dispose();
                }
            }

            if (imageListControl.SelectedIndex == -1)
            {
                return;
            }

            // Relies on the list box and ImageItems having the same order.
            MultiImageItem currentItem = ImageItems[imageListControl.SelectedIndex];
            if (currentItem != null)
            {
                for (int j = 0; j < MAX_IMAGES; ++j)
                {
                    if (currentItem.m_Images[j] == null)
                    {
                        continue;
                    }

                    ctrls[j].BackgroundImage = Common.Utility.loadImage(currentItem.m_Images[j]);
                }
            }

            UpdateImagePanelSize();
            this.Refresh();
        }

        /// <summary>
        /// Groups holding a picture are shown and the others hidden, then all three get an equal
        /// share of the panel height. A panel 301 pixels high with two pictures gives each group
        /// 150, the remainder being dropped by integer division.
        /// </summary>
        private void UpdateImagePanelSize()
        {
            ImageCtrl[] ctrls = GetPicControls();
            GroupControl[] groupctrls = GetGroupControls();

            int visibleImageCount = 0;
            for (int j = 0; j < ctrls.Length; ++j)
            {
                if (ctrls[j].BackgroundImage != null)
                {
                    ++visibleImageCount;
                    groupctrls[j].Visible = true;
                }
                else
                {
                    groupctrls[j].Visible = false;
                }
            }

            // With no pictures, the first group is shown alone at full height instead of dividing
            // by zero.
            if (visibleImageCount == 0)
            {
                visibleImageCount = 1;
                groupctrls[0].Visible = true;
            }

            Rectangle rect = panelImages.ClientRectangle;
            int height = rect.Height / visibleImageCount;
            for (int j = 0; j < ctrls.Length; ++j)
            {
                groupctrls[j].Height = height;
            }
        }

        /// <summary>
        /// Index values other than 0, 1 and 2 are ignored.
        /// </summary>
        public void SetImageHeader(int a_Index, string a_Value)
        {
            if (a_Index == 0)
                groupImage1.Text = a_Value;
            if (a_Index == 1)
                groupImage2.Text = a_Value;
            if (a_Index == 2)
                groupImage3.Text = a_Value;
        }

        private void listCalImage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ignoreEvents)
            {
                return;
            }

            UpdateUI();
        }

        public int SelectedIndex
        {
            get { return imageListControl.SelectedIndex; }
            set { imageListControl.SelectedIndex = value; }
        }

        /// <summary>
        /// Each call copies the control's indices into a new list.
        /// </summary>
        public List<int> SelectedIndices
        {
            get
            {
                List<int> selectedList = new List<int>();
                foreach (int index in imageListControl.SelectedIndices)
                {
                    selectedList.Add(index);
                }
                return selectedList;
            }
        }

        /// <summary>
        /// Item values are the captions passed to Items.Add in AddMultiImageItem; the setter
        /// selects the first item whose caption equals the value and leaves the selection unchanged
        /// if none does.
        /// </summary>
        public string SelectedImage
        {
            get
            {
                if (imageListControl.SelectedIndex == -1)
                    return null;
                return (string)imageListControl.Items[SelectedIndex].Value;
            }
            set
            {
                for (int j = 0; j < imageListControl.Items.Count; j++)
                {
                    if ((string)imageListControl.Items[j].Value == value)
                    {
                        imageListControl.SelectedIndex = j;
                        return;
                    }
                }
            }
        }

        public List<string> SelectedImages
        {
            get
            {
                List<string> selectedList = new List<string>();
                foreach (int index in imageListControl.SelectedIndices)
                {
                    selectedList.Add((string)imageListControl.Items[index].Value);
                }
                return selectedList;
            }
        }

        public void SelectFirst()
        {
            if (imageListControl.Items.Count == 0)
                return;
            imageListControl.SelectedIndex = 0;
        }

        public void SelectLast()
        {
            if (imageListControl.Items.Count == 0)
                return;
            imageListControl.SelectedIndex = imageListControl.Items.Count - 1;
        }

        /// <summary>
        /// Both collections are emptied together so their indices stay aligned.
        /// </summary>
        public void Clear()
        {
            ImageItems.Clear();
            imageListControl.Items.Clear();
        }

        private void MultiImageCtrl_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Recomputes the group heights, since they are fixed pixel values derived from the panel's
        /// current height.
        /// </summary>
        private void MultiImageCtrl_SizeChanged(object sender, EventArgs e)
        {
            UpdateImagePanelSize();
        }

        /// <summary>
        /// Arrow keys on an image move the list selection, which raises SelectedIndexChanged and so
        /// reloads the images unless ignoreEvents is set; Up and Left stop at the first entry.
        /// </summary>
        private void imageCtrl_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            switch (e.KeyCode)
            {
                case System.Windows.Forms.Keys.Up:
                case System.Windows.Forms.Keys.Left:
                    if (imageListControl.SelectedIndex > 0)
                        imageListControl.SelectedIndex--;
                    break;
                case System.Windows.Forms.Keys.Down:
                case System.Windows.Forms.Keys.Right:
                    imageListControl.SelectedIndex++;
                    break;
            }
        }
    }
}
