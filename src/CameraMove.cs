/*
 * Jitters the object's local position for a few quick steps and then puts it back on its resting
 * point. Awake publishes the instance. Start and Init take the resting point from
 * Player.Instance.mainCameraV3. SetShake arms a shake, and Update plays it out step by step.
 */
using System;
using UnityEngine;

// 游戏开始相机抖动的方向
public class CameraMove : MonoBehaviour
{

    public static CameraMove _instance;
    private Vector3 _currentPosition;
    private float _shakeTime;
    private bool _isShake;
    private float _shakeCD = 0.002f;
    private int _shakeCount = -1;

    private void Awake() {
		_instance = this;
    }

    // Use this for initialization
    void Start()
    {
        _isShake = false;
        _currentPosition = Player.Instance.mainCameraV3;
        _shakeCount = UnityEngine.Random.Range (5, 6);
    }

	public void Init(){
		_isShake = false;
		this.transform.localPosition = Player.Instance.mainCameraV3;
		_currentPosition = this.transform.localPosition;
		_shakeCount = UnityEngine.Random.Range (5, 6);
	}

	public void SetShake(int index0 = 5,int index1  =6){
		_isShake = true;
		_shakeCount = UnityEngine.Random.Range (index0, index1);
	}

	// Update is called once per frame
	void Update()
	{
			if (!_isShake) {
				_currentPosition = this.transform.localPosition;
				return;
			}

			// Integer Random.Range excludes its upper bound, so the default count is always 5.
			// Jittered steps then run at counts 4, 3 and 2, each at least 0.002 s apart. At count
			// 1 the offset is zero, which restores the resting point and ends the shake.
			if ((_shakeTime + _shakeCD < Time.time) && (_shakeCount > 0))
			{
				_shakeCount--;
				float offset = UnityEngine.Random.Range(-0.1f, 0.1f);
				if (_shakeCount == 1)
				{
					offset = 0f;
					_isShake = false;
				}
				_shakeTime = Time.time;
				transform.localPosition = _currentPosition + offset * Vector3.one;
			}
	}
}
