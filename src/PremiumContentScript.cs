using UnityEngine;

public class PremiumContentScript : MonoBehaviour
{
    StoreState mState;
    bool mGrab;
    Vector3 mGrabPoint;
    Vector3 mGrabPosition;
    Vector3 mSelectorPosition;
    Vector3 mOrginalY;
    Vector3 mSelectorY;
    Vector3 mSelectorYTarget;
    Vector3 mMainCameraTarget;
    float mSpan;
    public int mBanerToKill = -1;
    public int mBanersNo;
    public StoreItem[] mBaners;
    float size = 2;
    float mClickTime;

    public GameObject[] mItemy;
    public GameObject mSlider;
    Camera mGUICamera;
    Camera mMainCamera;
    // Use this for initialization
    void Start()
    {
        if (Input.deviceOrientation == DeviceOrientation.Portrait || Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)
        {
            mMainCameraTarget = new Vector3(3.4f, 9.05f, -19.42f);
        }
        else
        {
            mMainCameraTarget = new Vector3(2f, 9.05f, -19.42f);
        }

        mCounter = 30;
        mState = StoreState.inactive;
        mGUICamera = GameMenu.instance.GUICamera;
        mMainCamera = GameMenu.instance.MainCamera;
        mSelectorPosition = mSlider.transform.localPosition;
        mOrginalY = mSlider.transform.localPosition;
        int boughtItemsNo = PlayerPrefs.GetInt("BoughtItemsNo", 0);
        if(mItemy.Length == boughtItemsNo)
        {
            PlayerPrefs.SetInt("AllItems", 1);
        }
        else
        {
            PlayerPrefs.SetInt("AllItems", 0);
        }
    }

    void CreateBanners()
    {
#if !UNITY_EDITOR && (UNITY_IPHONE || UNITY_ANDROID )
        Store.instance.restoreCompletedTransactions();
#endif
        mSelectorY = Vector3.zero;
        mSelectorYTarget = Vector3.zero;
        mBanersNo = 0;
        mBaners = new StoreItem[mItemy.Length];
        for (int i = 0; i < mItemy.Length; i++)
        {
            StoreItem item = ((GameObject)GameObject.Instantiate(mItemy[i])).transform.GetComponent(typeof(StoreItem)) as StoreItem;
            if (!item.checkIfShouldDie())
            {
                mBaners[mBanersNo] = item;
                if (mBaners[mBanersNo] != null)
                {
                    mBaners[mBanersNo].transform.parent = mSlider.transform;

                    mBaners[mBanersNo].transform.localPosition = Vector3.zero;
                    mBaners[mBanersNo].transform.localScale = Vector3.one;
                    mBaners[mBanersNo].mScrollContainer = this;
                    mBaners[mBanersNo].mID = mBanersNo;
                    mBaners[mBanersNo].mBanerName = mItemy[i].transform.name;
                    mBanersNo++;
                }
            }
            else
            {
                GameObject.Destroy(item.gameObject);
            }
        }
        SetBanersPositions();
    }
    public void SetBanersPositions()
    {

        float mMid = 0f;
        DeviceOrientation orientation = Input.deviceOrientation;
        bool vertical = false;
        if (orientation == DeviceOrientation.LandscapeLeft || orientation == DeviceOrientation.LandscapeRight)
        {
            vertical = true;
            mMid = 1.2f;
        }
        else
        {
            mMid = 2.7f;
            vertical = false;
        }
        if (mBanersNo > 3) {
            mSpan = ((float)mBanersNo - 1) * size / 2.0f * 1.1f;
            mBoundUP = 2.0f * (mSpan - mMid);
            mBoundDOWN = -1f;
        }
        else
        {
            if (mBanersNo == 3)
            {
                if (vertical)
                {
                    mBoundUP = size;
                    mBoundDOWN = 0f;
                }
                else
                {
                    mBoundUP = .5f;
                    mBoundDOWN = -.5f;
                }
            }
            if (mBanersNo == 2)
            {
                if (vertical)
                {
                    mBoundUP = .5f;
                    mBoundDOWN = -.5f;
                }
                else
                {
                    mBoundUP = 0f;
                    mBoundDOWN = -2.7f;
                }
            }
            if (mBanersNo == 1)
            {
                if (vertical)
                {
                    mBoundUP = 0f;
                    mBoundDOWN = -size;
                }
                else
                {
                    mBoundUP = 0f;
                    mBoundDOWN = -5f;
                }
            }
        }
        int j = 0;
        for (int i = 0; i < mBaners.Length; i++)
        {
            if (mBaners[i] != null)
            {
                Vector3 target = new Vector3(0, -j * size + mMid, 1);
                mBaners[i].mTargetPosition = target;
                j++;
            }
        }

        if (mSelectorYTarget.y < mBoundDOWN)
        {
            mSelectorYTarget.y = mBoundDOWN;
        }
        if (mSelectorYTarget.y > mBoundUP)
        {
            mSelectorYTarget.y = mBoundUP;
        }

    }
    void setMainCamers()
    {
        if (mMainCamera)
        {
            mMainCameraTarget = new Vector3(3.4f, 9.05f, -19.42f);
            if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft)
            {
                if (mState == StoreState.active || mState == StoreState.enter)
                {
                    mMainCameraTarget = new Vector3(2f, 9.05f, -19.42f);
                }
            }
            mMainCamera.transform.localPosition = Vector3.Lerp(mMainCamera.transform.localPosition, mMainCameraTarget, 0.2f);
        }
    }
    // Update is called once per frame
    void Update()
    {
        SetBanersPositions();
        setMainCamers();
        mSelectorY = Vector3.Lerp(mSelectorY, mSelectorYTarget, 0.5f);
        mSelectorPosition = mOrginalY + mSelectorY;
        mSlider.transform.localPosition = mSelectorPosition;


        switch (mState)
        {
            case StoreState.inactive:
                break;
            case StoreState.enter:
                if (mCounter == 0)
                {
                    mState = StoreState.active;
                }
                else
                {
                    mCounter--;
                }
                break;

            case StoreState.active:
                if (Input.GetMouseButtonDown(0))
                {
                    RaycastHit hit;
                    if (mSlider.collider.Raycast(mGUICamera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
                    {
                        mGrab = true;
                        mGrabPoint = hit.point;
                        mClickTime = Time.time;
                    }
                }
                if (Input.GetMouseButtonUp(0))
                {
                    mGrab = false;
                    if (mSelectorYTarget.y < mBoundDOWN)
                    {
                        mSelectorYTarget.y = mBoundDOWN;
                    }
                    if (mSelectorYTarget.y > mBoundUP)
                    {
                        mSelectorYTarget.y = mBoundUP;
                    }

                    if (Mathf.Abs(mSelectorYTarget.y-mSelectorY.y) < 0.5f && Time.time - mClickTime < 0.1)
                    {
                        this.CheckBannerClick();
                    }
                }
                if (mGrab)
                {
                    RaycastHit hit;
                    if (mSlider.collider.Raycast(mGUICamera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
                    {
                        mSelectorYTarget.y += hit.point.y - mGrabPoint.y;
                        mGrabPoint = hit.point;
                    }
                }
                break;

            case StoreState.exit:
                if (mCounter == 0)
                {
                    mState = StoreState.inactive;
                }
                else
                {
                    mCounter--;
                }
                break;
        }
    }
    int mCounter = 30;
    float mBoundUP;
    float mBoundDOWN;
    
    public void SetActive(bool aActive)
    {
        mCounter = 30;
        if (aActive)
        {
            mState = StoreState.enter;
            CreateBanners();
        }
        else
        {
            mState = StoreState.exit;
            for (int i = 0; i < mBaners.Length; i++)
            {
                if (mBaners[i] != null)
                {
                    mBaners[i].mState = StoreItemState.fadeout;
                }
            }
        }
    }
    void CheckBannerClick()
    {
        RaycastHit hit;
        for (int i = 0; i < mBaners.Length; i++)
        {
            if (mBaners[i] != null)
            {
                if (mBaners[i].collider.Raycast(mGUICamera.ScreenPointToRay(Input.mousePosition), out hit, Mathf.Infinity))
                {
#if UNITY_ANDROID
                    Store.instance.BuyItem(mBaners[i].mGoogleStoreProductID);
#endif
#if UNITY_IPHONE
                    Store.instance.BuyItem(mBaners[i].mAppStoreProductID);
#endif
                    break;
                }
            }
        }
    }
    public void checkIfShouldDie()
    {
        for (int i = 0; i < mBaners.Length; i++)
        {
            if (mBaners[i] != null)
            {
                mBaners[i].checkIfShouldDie();
            }
        }
    }
    public void AllItemsBought()
    {
        PlayerPrefs.SetInt("AllItems", 1);
        this.SetActive(false);
        GameMenu.instance.SwithTo(GameMenu.instance.MainMenuPage, Themes.NIC, false);
    }
}
