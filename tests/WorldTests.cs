/*
 * Two tests on a game past its first merge advance time with wait commands and read positions and
 * states of the fish and the character.
 */
using UnityEngine;
using Xunit;

public class WorldTests
{
    [Fact]
    public void FishSwimTheirCurveAndTheCharacterWalksItsOwn()
    {
        TestGame.NewAfterFirstMerge();
        var fish = TestGame.Find("Fish1").transform;
        var start = fish.position;
        TestGame.Do("wait 1");
        Assert.NotEqual(start, fish.position);
        Assert.InRange(fish.position.x, -2f, 2f);
        Assert.InRange(fish.position.y, 2.7f, 3.7f);

        var body = TestGame.Find("Character").transform;
        TestGame.Do("wait 31");
        var walked = body.position;
        // The check runs 32 waited seconds after start, rounding y to three decimals.
        Assert.Equal(-4f, walked.y, 3);
        TestGame.Do("wait 6");
        Assert.NotEqual(walked.x, body.position.x);
    }

    [Fact]
    public void TheCharacterIsOffThePathWhileItRestsAfterItsSecondTrip()
    {
        TestGame.NewAfterFirstMerge();
        var character = TestGame.Find<CharacterMovement>("Character");
        int trips = 0;
        // Counts each one-second wait that takes the state from anything but Rest to Rest, giving
        // up after 300 waits so a character that never rests fails the count.
        for (int i = 0; i < 300 && trips < 2; i++)
        {
            var walking = character.state != CharacterState.Rest;
            TestGame.Do("wait 1");
            if (walking && character.state == CharacterState.Rest)
            {
                trips++;
            }
        }
        Assert.Equal(2, trips);
        TestGame.Do("wait 10");
        Assert.Equal(CharacterState.Rest, character.state);
        Assert.Equal(new Vector3(20, 20, 0), character.characterTranform.position);
    }
}
