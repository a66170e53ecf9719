const test = require('node:test');
const assert = require('node:assert');
const { launch, open } = require('./site');

let browser;
test.before(async () => { browser = await launch(); });
test.after(async () => { await browser.close(); });

const bubble = (page) => page.locator('.mybubble_main');

test('hovering an event shows the loading text, then RenderEventBubble\'s HTML, and leaving hides it', async () => {
  const page = await open(browser, 'test/Bubble.aspx');
  await page.route('**/Bubble.aspx', async (route) => {
    if (route.request().method() === 'POST') {
      await new Promise((r) => setTimeout(r, 700));
    }
    await route.continue();
  });
  await page.hover('.scheduler_event');
  await page.waitForTimeout(150);
  assert.strictEqual(await bubble(page).count(), 0);
  await page.waitForSelector('.mybubble_main');
  assert.strictEqual(await bubble(page).textContent(), 'It\'s loading...');
  await page.waitForSelector('.mybubble_main b');
  assert.strictEqual(await bubble(page).innerHTML(), '<b>event</b> 1 Alpha 2026-01-05T02:00:00 2026-01-05T04:00:00 B Ann');
  await page.mouse.move(700, 500);
  await page.waitForTimeout(150);
  assert.strictEqual(await bubble(page).count(), 1);
  await page.waitForSelector('.mybubble_main', { state: 'detached' });
});

test('showResource, showCell and showTime reach their Render*Bubble events; RenderContent gets every type', async () => {
  const page = await open(browser, 'test/Bubble.aspx');
  const show = async (id, text) => {
    await page.hover('#' + id);
    await page.waitForFunction((t) => { const b = document.querySelector('.mybubble_main'); return b && b.textContent === t; }, text);
  };
  await show('res', 'resource A Row A');
  await show('cell', 'cell 2026-01-05T02:00:00 2026-01-05T03:00:00 B');
  await show('time', 'time 2026-01-05T02:00:00 2026-01-05T03:00:00');

  const content = await open(browser, 'test/Bubble.aspx?content=1');
  const types = [];
  for (const id of ['res', 'cell', 'time']) {
    await content.hover('#' + id);
    await content.waitForFunction((n) => { const b = document.querySelector('.mybubble_main'); return b && b.textContent.startsWith('content') && b.textContent !== n; }, types[types.length - 1] || '');
    types.push(await bubble(content).textContent());
  }
  await content.hover('.scheduler_event');
  await content.waitForFunction(() => document.querySelector('.mybubble_main') && document.querySelector('.mybubble_main').textContent.includes('Event'));
  types.push(await bubble(content).textContent());
  assert.deepStrictEqual(types, ['content RenderResourceBubbleEventArgs', 'content RenderCellBubbleEventArgs',
    'content RenderTimeBubbleEventArgs', 'content RenderEventBubbleEventArgs']);
});

test('the settings apply', async () => {
  const page = await open(browser, 'test/Bubble.aspx');
  await page.hover('.scheduler_event');
  await page.waitForSelector('.mybubble_main b');
  const style = await bubble(page).evaluate((d) => {
    const s = getComputedStyle(d);
    return [s.width, s.backgroundColor, s.borderTopColor, s.borderRadius, s.boxShadow !== 'none', s.zIndex].join(' ');
  });
  assert.strictEqual(style, '250px rgb(255, 255, 204) rgb(255, 0, 0) 0px true 40');
  const b = await bubble(page).boundingBox();
  const e = await page.locator('.scheduler_event').boundingBox();
  assert.ok(Math.abs(b.x - e.x) < 1 && b.y + b.height <= e.y, 'EventTop places the bubble above the event');

  const other = await open(browser, 'test/Bubble.aspx?position=Mouse&animated=1&rounded=1&border=0');
  await other.mouse.move(50, 157);
  await other.hover('#time', { position: { x: 5, y: 5 } });
  await other.waitForSelector('.mybubble_main');
  assert.strictEqual(await bubble(other).textContent(), 'time 2026-01-05T02:00:00 2026-01-05T03:00:00');
  const t = await other.locator('#time').boundingBox();
  const m = await bubble(other).boundingBox();
  assert.deepStrictEqual([Math.round(m.x), Math.round(m.y)], [Math.round(t.x + 5), Math.round(t.y + 5 + 12)]);
  const look = await bubble(other).evaluate((d) => [getComputedStyle(d).borderRadius, getComputedStyle(d).borderTopStyle, d.style.transition].join(' '));
  assert.strictEqual(look, '6px none opacity 150ms');
});

test('a type the server does not know ends in its exception and the bubble closes', async () => {
  const page = await open(browser, 'test/Bubble.aspx');
  await page.hover('.scheduler_event');
  await page.waitForSelector('.mybubble_main b');
  await page.evaluate(() => bubble.show({ type: 'Nope' }, document.getElementById('time')));
  await page.waitForFunction(() => bubble.error);
  assert.match(await page.evaluate(() => bubble.error), /Unrecognized bubble type/);
  assert.strictEqual(await bubble(page).count(), 0);
});
